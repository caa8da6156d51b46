/*
 * Runs whole-game scripts against the score chests and the ranking panel. Each run's output is
 * split on "procedure:", so element 0 is the start-up output and each show command adds one
 * element after it. QuestTests.Avatar and Count read the account the server saved, so the tests
 * can check that item counts and chest progress match what the screens showed.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.QuestTests;

namespace Game.Tests
{
    public class ChestTests
    {
        [Fact]
        public void ChestsOpenAtTheirScoresOneAfterAnotherUntilTheSignShows()
        {
            // Starting at a score of 700 with currentChestId 4 lets several chests open in a row.
            var player = ConfigTests.Prepared(a => { a["score"] = 700; a["currentChestId"] = 4; });
            var before = Avatar(player);
            // Chests 2, 3 and 3 are clicked in turn, each followed by a show and a click on
            // Chests, so shown[1] to shown[3] are the three openings and shown[4] comes after the
            // last round.
            string[] shown = player.Run("wait 8\n" + string.Concat(new[] { 2, 3, 3 }.Select(n => $"click Chests/chest0{n}\nwait 2\nshow\nclick Chests\nwait 2\n")) + "show\nquit\n").Split("procedure:");
            Assert.Contains("EF_BaoXiang(Clone)", shown[1]);
            Assert.Contains("Meat : Award", shown[1]);
            Assert.Contains("Package : MeshRenderer, Award", shown[1]);
            Assert.Contains("Chests : ChestControl\n  chest03 : Animator, Chest", shown[2]);
            // This sums the X<count> money shown in the three opening snapshots; for example, X10,
            // X20 and X15 give 45, and the saved 990001 count must have risen by that sum.
            var rose = shown.Skip(1).Take(3).Sum(s => int.Parse(Regex.Match(s, "Money : Award\n    count : RectTransform, Text \"X(\\d+)\"").Groups[1].Value));
            var avatar = Avatar(player);
            Assert.Equal(Count(before, 990001) + rose, Count(avatar, 990001));
            Assert.Equal(Count(before, 120000) + 2, Count(avatar, 120000));
            // currentChestId is back to 0 once the chests have been opened.
            Assert.Equal(0, (int)avatar["currentChestId"]);
            Assert.DoesNotContain("Award", shown[4]);
            Assert.Contains("ChestSign(Clone) : Entity, Sign", shown[4]);
            // door comes right after Chests with no indent, which means no chest is left under
            // Chests.
            Assert.Contains("Chests : ChestControl\ndoor", shown[4]);
        }

        [Fact]
        public void BelowTheScoreAChestStaysShutAndRankingWaitsForABattle()
        {
            var player = new PlayerRun();
            // A fresh avatar has a score of 0, so hovering chest01 shows 30 needed against 0
            // current, and clicking it must not open it.
            string[] shown = player.Run("wait 8\nenter Chests/chest01\nclick Chests/chest01\nwait 2\nshow\nclick Match(Clone)/Ranking\nwait 0.5\nshow\nquit\n").Split("procedure:");
            Assert.Contains("Keys : KeysCanvas\n    info : RectTransform, Text \"积分宝箱\\n需要积分：30\\n当前积分：0\"", shown[1]);
            Assert.DoesNotContain("Award", shown[1]);
            Assert.Equal(1, (int)Avatar(player)["currentChestId"]);
            // Ranking gives a tip instead of the list until a battle has been played.
            Assert.Contains("detail : RectTransform, Text \"完成一场对战后才能查看排行榜\"", shown[2]);
            Assert.DoesNotContain("Rank(Clone)", shown[2]);
        }

        [Fact]
        public void AfterABattleRankingListsEveryAvatarOnTheServerByScore()
        {
            var player = ConfigTests.Prepared(a => { });
            string file = Path.Combine(player.Settings, "server-accounts.json");
            JsonNode all = JsonNode.Parse(File.ReadAllText(file));
            // A second account, "rival", is written straight into the server's account file with
            // one avatar scored 700.
            all["rival"] = JsonNode.Parse("{\"avatars\":[{\"name\":\"Rival\",\"score\":700}]}");
            File.WriteAllText(file, all.ToJsonString());
            // The player surrenders the 1v1 so a battle has been played, goes home with the head
            // shake, then opens Ranking.
            string output = player.Run("wait 10\nclick Match(Clone)/map/map1/1v1\nwait 12\nkey Escape\nclick GiveUp/surrender\nclick GiveUp/Panel/yes\nwait 3\nclick desk01\nwait 1\n"
                + "head 0 30\nwait 0.2\nhead 0 330\nwait 0.2\nhead 0 30\nwait 6\nclick Match(Clone)/Ranking\nwait 1\nshow\nquit\n");
            Assert.Contains("Rank(Clone) : RankControl", output);
            // The rival's row with 700 comes first, followed by the player's own row, whose name
            // and score are read back from the saved account.
            Assert.Contains("RankItem : RankItem\n      name : GTextField text=\"Rival\"\n      score : GTextField text=\"700\"\n    "
                + $"RankItem : RankItem\n      name : GTextField text=\"{Avatar(player)["name"]}\"\n      score : GTextField text=\"{Avatar(player)["score"]}\"", output);
        }
    }
}
