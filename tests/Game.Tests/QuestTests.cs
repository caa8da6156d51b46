/*
 * Tests the quest board and provides static helpers that other test classes import. Avatar reads
 * the saved server file under Settings and can rewrite it. Ids and Count pull numbers from the
 * saved JSON, and TaskName pulls card names from a dump.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class QuestTests
    {
        // The server's saved state of the account's only avatar; a change is written back before the next start.
        public static JsonNode Avatar(PlayerRun player, Action<JsonNode> change = null)
        {
            string file = Path.Combine(player.Settings, "server-accounts.json");
            // Takes the first avatar of the first account. If the file has no account, First
            // throws.
            JsonNode all = JsonNode.Parse(File.ReadAllText(file)), avatar = all.AsObject().First().Value["avatars"][0];
            if (change != null)
            {
                change(avatar);
                // The whole document is written back, because avatar is a node inside all.
                File.WriteAllText(file, all.ToJsonString());
            }
            return avatar;
        }

        /// <summary>
        /// Without a key each element must be an int itself; with one, the key is read from each
        /// object. For example, quests [{questID:2},{questID:8}] with "questID" gives [2, 8].
        /// </summary>
        public static int[] Ids(JsonNode list, string key = null) => list.AsArray().Select(n => (int)(key == null ? n : n[key])).ToArray();

        /// <summary>
        /// Adds up the counts of every stack with this itemID, giving 0 when none is held.
        /// </summary>
        public static int Count(JsonNode avatar, int itemID) => avatar["items"].AsArray().Where(i => (int)i["itemID"] == itemID).Sum(i => (int)i["count"]);

        /// <summary>
        /// card counts from 0 in dump order. Asking past the last card throws.
        /// </summary>
        static string TaskName(string shown, int card) => Regex.Matches(shown, "taskName : GComponent\n      text : GTextField text=\"(.*)\"")[card].Groups[1].Value;

        [Fact]
        public void DraggingAQuestAwayReplacesIt()
        {
            var player = new PlayerRun();
            // Dragging task0 onto task1 discards the first quest. The first card must change, the
            // second must keep its name, and the discarded ID must leave the quest list.
            string[] shown = player.Run("wait 8\nshow\ndrag TaskBoard/task0 TaskBoard/task1\nwait 1\nshow\nquit\n").Split("procedure:");
            JsonNode avatar = Avatar(player);
            int discarded = Assert.Single(Ids(avatar["discardQuests"]));
            Assert.DoesNotContain(discarded, Ids(avatar["quests"], "questID"));
            Assert.NotEqual(TaskName(shown[1], 0), TaskName(shown[2], 0));
            Assert.Equal(TaskName(shown[1], 1), TaskName(shown[2], 1));
        }

        [Fact]
        public void ReplacingPastTheDailyCountIsRefused()
        {
            var player = new PlayerRun();
            // Tries four replacements, 0.5 seconds apart. Only three are recorded, the fourth
            // brings up the hint, and task0 stays on the board.
            string output = player.Run("wait 8\n" + string.Concat(Enumerable.Repeat("drag TaskBoard/task0 TaskBoard/task1\nwait 0.5\n", 4)) + "show\nquit\n");
            Assert.Equal(3, Ids(Avatar(player)["discardQuests"]).Length);
            Assert.Contains("Hint : Tooltip\n  title : RectTransform, Text \"今日更换任务的次数已用完\"", output);
            Assert.Contains("task0 : AvailableTask [complete=open] [cancel=normal]", output);
        }

        [Fact]
        public void ACompletedQuestIsShownClaimedAndReplaced()
        {
            var player = ConfigTests.Prepared(a =>
            {
                a["guides"] = new JsonArray(0, 1, 2, 3, 4, 5, 6, 7);
                // The save gets guides 0 to 7 as done and quests 2, 8 and 5, each with progress 0
                // and state 1.
                a["quests"] = new JsonArray(new[] { 2, 8, 5 }.Select(q => (JsonNode)new JsonObject { ["questID"] = q, ["progress"] = 0, ["state"] = 1 }).ToArray());
            });
            // Read before the run so the item totals can be compared afterwards.
            var before = Avatar(player);
            // Three shows follow: after the hatch, after clicking the ClearingTask paper, and
            // after clicking the ChangeTask list.
            string[] shown = player.Run("wait 8\n" + ShopTests.Hatch + "wait 3\nshow\nclick ClearingTask/paper\nwait 2\nshow\nclick ChangeTask/list\nwait 1\nshow\nquit\n").Split("procedure:");
            Assert.Contains("s10000\n", shown[1]);
            Assert.Contains("GD_item02\n  Canvas", shown[1]);
            Assert.Matches("ClearingTask : panel Task/ClearingTask\n  paper : GComponent \\[language=zh\\]\n    name : GTextField text=\"孵蛋\"", shown[1]);
            Assert.Contains("EF_JIESUAN_02(Clone) : Entity, TaskEffectLogic", shown[1]);
            JsonNode avatar = Avatar(player);
            Assert.Equal(new[] { 2 }, Ids(avatar["completeQuests"]));
            Assert.Equal(1, Count(avatar, 990003));
            Assert.True(Count(avatar, 990001) >= Count(before, 990001) + 50);
            // The remaining quests 8 and 5, in saved order, must have progress 1 and 0.
            Assert.Equal(new[] { 1, 0 }, avatar["quests"].AsArray().Where(q => (int)q["questID"] is 8 or 5).Select(q => (int)q["progress"]));
            Assert.DoesNotContain(2, Ids(avatar["quests"], "questID"));
            // The progress text is searched only from the ChangeTask panel onward, so a match
            // elsewhere in the dump does not count.
            Assert.Contains("progress : GTextField text=\"(1/3)\"", shown[2].Substring(shown[2].IndexOf("ChangeTask :")));
            Assert.DoesNotContain("孵蛋", TaskName(shown[2], 0));
            Assert.Contains("ChangeTask : panel Task/ChangeTask\n", shown[2]);
            Assert.Contains("ChangeTask : panel Task/ChangeTask hidden", shown[3]);
        }
    }
}
