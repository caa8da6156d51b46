/*
 * Drives the Player through command scripts and checks the tutorial guide steps in two ways: the
 * printed scene tree after each show, and the avatar's saved guides list, read back with the
 * QuestTests helpers. Output is split on "procedure:", so index 1 holds the text after the first
 * marker and index 2 the text after the second.
 */
using System.IO;
using System.Text.Json.Nodes;
using Xunit;
using static Game.Tests.QuestTests;

namespace Game.Tests
{
    public class GuideTests
    {
        [Fact]
        public void AFreshAvatarIsShownTheEggStepThenTheShopStepOnceItsEggHatches()
        {
            var player = new PlayerRun();
            // The egg is hatched between the two shows, so shown[2] reflects the home after the
            // hatch prize has been given.
            string[] shown = player.Run("wait 8\nshow\n" + ShopTests.Hatch + "wait 3\nshow\nquit\n").Split("procedure:");
            Assert.Contains("s10000 : Tutorial", shown[1]);
            Assert.Contains("3d_ui\n  move_04\n    sign : EventTrigger\nwall", shown[1]);
            Assert.Contains("Arrows\n  arrow0\nQuestionMarks\nGuide\n", shown[1]);
            Assert.Contains("DetailArrow : DetailArrow\nGD_item01\n  Canvas", shown[1]);
            Assert.Contains("GD_item02\nGD_item03\n", shown[1]);
            Assert.DoesNotContain("Keyboard", shown[1]);
            // The server save lists guides 0 and 1 after this run, and no Keyboard object was
            // shown before the hatch.
            Assert.Equal(new[] { 0, 1 }, Ids(Avatar(player)["guides"]));
            Assert.Contains("DetailArrow : DetailArrow\n  cupboard\nGD_item01", shown[2]);
            Assert.Contains("QuestionMarks\n  mark0\nGuide\n  Shop : ", shown[2]);
            Assert.Contains("GD_item02\nGD_item03\n", shown[2]);
        }

        [Fact]
        public void EnteringTheTaskRoomAtItsStepShowsTheTaskBoardAndRecordsTheStep()
        {
            // Starts from a prepared save with guides 0 to 3 already done, so visiting the two
            // signs in order must reach step 4 and add it to the save.
            var player = ConfigTests.Prepared(a => a["guides"] = new JsonArray(0, 1, 2, 3));
            string shown = player.Run("wait 8\nclick 3d_ui/move_06/sign\nwait 2\nclick 3d_ui/move_05/sign\nwait 2\nshow\nquit\n");
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Ids(Avatar(player)["guides"]));
            Assert.Contains("Guide\n  Task : RectTransform, Image, MeshRenderer, Board\n", shown);
            Assert.Contains("TaskBoard : panel Task/TaskBoard [distance=near]", shown);
        }

        [Fact]
        public void TheLanguageSwitchedAtHomeIsSavedAndUsedOnTheNextStart()
        {
            var player = new PlayerRun();
            // The first run presses jy_wj_sz_01 and then opens the rankings, so the English
            // rankings text shows the switch took effect at once.
            string first = player.Run("wait 8\nclick jy_wj_sz_01\nclick Match(Clone)/Ranking\nwait 0.5\nshow\nquit\n");
            Assert.Contains("Text \"Finish a battle to see the rankings\"", first);
            Assert.Contains("Setting.Language\tEnglish", File.ReadAllText(Path.Combine(player.Settings, "PlayerPrefs.txt")));
            // A second process on the same Settings folder can only show English task cards
            // through the saved preference.
            string second = player.Run("wait 8\nshow\nquit\n");
            Assert.Contains("task0 : AvailableTask [complete=open] [cancel=normal] [language=en]", second);
            // The first card's task name must consist only of ASCII letters, digits and spaces, so
            // a name still in the other language fails the match.
            Assert.Matches("task0 : [^\n]*\n(    .*\n)*    taskName : GComponent\n      text : GTextField text=\"[A-Za-z0-9 ]+\"", second);
        }
    }
}
