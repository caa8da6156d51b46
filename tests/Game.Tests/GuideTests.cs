using System.IO;
using System.Text.Json.Nodes;
using Xunit;
using static Game.Tests.QuestTests;

namespace Game.Tests
{
    public class GuideTests
    {
        [Fact]
        public void AFreshAvatarIsShownTheEggStepThenTheShopStepOnceGuide1IsSet()
        {
            var player = new PlayerRun();
            string first = player.Run("wait 8\nshow\nquit\n");
            Assert.Contains("s10000 : Tutorial", first);
            Assert.Contains("3d_ui\n  move_04\n    sign\nwall", first);
            Assert.Contains("Arrows\n  arrow0\nQuestionMarks\nGuide\n", first);
            Assert.Contains("DetailArrow : DetailArrow\nGD_item01", first);
            Assert.DoesNotContain("Keyboard", first);
            Assert.Equal(new[] { 0 }, Ids(Avatar(player)["guides"]));
            Avatar(player, a => a["guides"] = new JsonArray(0, 1));
            string second = player.Run("wait 8\nshow\nquit\n");
            Assert.Contains("DetailArrow : DetailArrow\n  cupboard\nGD_item01", second);
            Assert.Contains("QuestionMarks\n  mark0\nGuide\n  Shop : ", second);
        }

        [Fact]
        public void TheLanguageSwitchedAtHomeIsSavedAndUsedOnTheNextStart()
        {
            var player = new PlayerRun();
            string first = player.Run("wait 8\nclick jy_wj_sz_01\nclick Match(Clone)/Ranking\nwait 0.5\nshow\nquit\n");
            Assert.Contains("Text \"Finish a battle to see the rankings\"", first);
            Assert.Contains("Setting.Language\tEnglish", File.ReadAllText(Path.Combine(player.Settings, "PlayerPrefs.txt")));
            string second = player.Run("wait 8\nshow\nquit\n");
            Assert.Contains("task0 : AvailableTask [complete=open] [cancel=normal] [language=en]", second);
            Assert.Matches("task0 : [^\n]*\n(    .*\n)*    taskName : GComponent\n      text : GTextField text=\"[A-Za-z0-9 ]+\"", second);
        }
    }
}
