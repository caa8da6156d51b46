using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class HomeTests
    {
        const string Show = "wait 8\nshow\nquit\n";

        [Fact]
        public void FirstStartCreatesTheAvatarAndEntersHomeSecondStartLogsIntoIt()
        {
            var player = new PlayerRun();
            string first = player.Run(Show);
            Assert.DoesNotContain("Exception", first.Remove(first.IndexOf("procedure:")));
            foreach (string seen in new[] { "procedure: ProcedureMain", "CreateAvatar : window panel_createavatar/main", "ShopWindow\n    shop",
                "Dan01 : MeshRenderer, EggBehaviour", "desk_cld : EventTrigger", "panel Task/TaskBoard", "Match(Clone) : MatchGame", "Home1.wav : AudioSource",
                "Pointer : ControllerInput_Home, PetAgent, CardAgent, TaskAgent", "s10000 : Tutorial", "ZooPetLogic", "Rou : meat", "jy_wj_deskbutton_01 : Stone" })
                Assert.Contains(seen, first);
            string account = Regex.Match(first, "n6 : GTextInput text=\"(\\w+)\"").Groups[1].Value;
            string second = player.Run(Show);
            Assert.Contains("procedure: ProcedureMain", second);
            Assert.Contains($"n6 : GTextInput text=\"{account}\"", second);
            Assert.DoesNotContain("CreateAvatar", second);
        }

        [Fact]
        public void TwoBattlePetsOfOneKindBothShowTheirIcon()
        {
            var run = ConfigTests.Prepared(a =>
            {
                a["pets"].AsArray().Add(JsonNode.Parse("{\"serial\":90,\"petID\":101,\"initID\":101}"));
                a["battlePets"].AsArray().Add(90);
            });
            string output = run.Run(Show);
            Assert.DoesNotContain("Exception", output.Remove(output.IndexOf("procedure:")));
            Assert.Contains("pet2\n      icon : RectTransform, RawImage, Button", output);
        }

        [Fact]
        public void RegisteringTheExistingAccountIsRefused()
        {
            var player = new PlayerRun();
            Assert.Contains("LoginWindow : window", player.Run("wait 8\nclick LoginWindow/n9\nwait 1\nshow\nquit\n"));
            Assert.DoesNotContain("CreateAvatar", player.Run(Show));
        }

        [Theory]
        [InlineData(null, false, "服务器维护中")]
        [InlineData("0;1.0.0", true, "Server is under maintenance")]
        [InlineData("1;2.0.0", true, "Need Update!")]
        [InlineData("1", false, "需要更新版本！")]
        public void TheGateRefusesAndStays(string state, bool english, string tip)
        {
            var player = new PlayerRun();
            string www = Path.Combine(player.Settings, "www"), game = Directory.CreateDirectory(Path.Combine(www, "game")).FullName;
            if (state != null) File.WriteAllText(Path.Combine(game, "ServerState.txt"), state);
            if (english) player.Run("wait 8\nclick jy_wj_sz_01\nquit\n");
            string output = player.Run("wait 4\nshow\nquit\n", ("GAME_WWW", www));
            Assert.Contains("procedure: ProcedureCheckServerState", output);
            Assert.Contains($"Text \"{tip}\"", output);
        }
    }
}
