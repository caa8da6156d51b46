using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class UpdateTests
    {
        const string Script = "wait 3\nshow\nquit\n";
        const string PastUpdate = @"procedure: \S*Procedure(Init|CheckServerState|Login|Main)\b";

        static string Start(PlayerRun player) => player.Run(Script, ("GAME_RESOURCE_MODE", "Updatable"));

        [Fact]
        public void FirstStartDownloadsTheChangedResourcesThenInits()
        {
            var player = new PlayerRun();
            string output = Start(player);
            int count = int.Parse(Regex.Match(output, @"ProgressTxt : [\w, ]*Text ""资源更新中\((\d+)/\1\)""").Groups[1].Value);
            Assert.True(count > 0);
            Assert.Equal(count, Regex.Matches(output, "OnResourceUpdateStart:").Count);
            Assert.Equal(count, Directory.GetFiles(Path.Combine(player.Settings, "persistent"), "*.dat", SearchOption.AllDirectories).Length);
            Assert.Matches(PastUpdate, output);
        }

        [Fact]
        public void SecondStartDownloadsNothing()
        {
            var player = new PlayerRun();
            Start(player);
            string output = Start(player);
            Assert.DoesNotContain("OnResourceUpdateStart", output);
            Assert.Matches(PastUpdate, output);
        }
    }
}
