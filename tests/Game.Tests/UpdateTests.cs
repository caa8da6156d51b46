/*
 * Starts the Player with GAME_RESOURCE_MODE set to Updatable and checks the resource update step.
 * A first start downloads files, each counted in the progress text, the start events and the
 * persistent folder, and then moves on. A second start downloads nothing, and a failed version
 * request stops at the maintenance tip.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class UpdateTests
    {
        const string Script = "wait 3\nshow\nquit\n";
        /// <summary>
        /// Matches a procedure line naming any of the four procedures after the update, allowing
        /// any prefix directly before "Procedure".
        /// </summary>
        const string PastUpdate = @"procedure: \S*Procedure(Init|CheckServerState|Login|Main)\b";

        static string Start(PlayerRun player) => player.Run(Script, ("GAME_RESOURCE_MODE", "Updatable"));

        [Fact]
        public void FirstStartDownloadsTheChangedResourcesThenInits()
        {
            var player = new PlayerRun();
            string output = Start(player);
            // The backreference \1 requires both numbers to be equal, so the progress must be
            // finished; for "资源更新中(12/12)" count is 12. If nothing matches, int.Parse of the empty
            // group throws.
            int count = int.Parse(Regex.Match(output, @"ProgressTxt : [\w, ]*Text ""资源更新中\((\d+)/\1\)""").Groups[1].Value);
            Assert.True(count > 0);
            Assert.Equal(count, Regex.Matches(output, "OnResourceUpdateStart:").Count);
            // Each downloaded resource must leave exactly one .dat file under the persistent
            // folder.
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

        [Theory]
        [InlineData(null)]
        [InlineData("<ResourceVersionInfo LatestInternalResourceVersion=\"1\"><Android Length=\"1\" HashCode=\"1\" ZipLength=\"1\" ZipHashCode=\"1\" /></ResourceVersionInfo>")]
        public void AFailedVersionRequestShowsTheMaintenanceTip(string versionFile)
        {
            var player = new PlayerRun();
            string www = Path.Combine(player.Settings, "www"), newres = Directory.CreateDirectory(Path.Combine(www, "game", "newres")).FullName;
            if (versionFile != null) File.WriteAllText(Path.Combine(newres, "GameResourceVersion.txt"), versionFile);
            string output = player.Run(Script, ("GAME_RESOURCE_MODE", "Updatable"), ("GAME_WWW", www));
            Assert.Contains("procedure: ProcedureUpdate", output);
            Assert.Contains("Text \"服务器维护中\"", output);
        }
    }
}
