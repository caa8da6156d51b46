/*
 * Checks first and second start, registration, the server-state gate, and window and scene
 * loading. The first four tests run the Player out of process through PlayerRun. The last three
 * run inside the test process on the framework objects built by the InProcess fixture, and advance
 * frames by hand with InProcess.Frames.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Puts these tests in the shared "in process" collection, so they use one InProcess fixture
    /// and do not run in parallel with one another.
    /// </summary>
    [Collection("in process")]
    public class HomeTests
    {
        /// <summary>
        /// Waits 8 seconds for start-up, prints one dump and quits.
        /// </summary>
        const string Show = "wait 8\nshow\nquit\n";

        [Fact]
        public void FirstStartCreatesTheAvatarAndEntersHomeSecondStartLogsIntoIt()
        {
            var player = new PlayerRun();
            string first = player.Run(Show);
            // Only the log printed before the first dump is searched for "Exception". If no marker
            // is printed, IndexOf returns -1 and Remove throws, which fails the test.
            Assert.DoesNotContain("Exception", first.Remove(first.IndexOf("procedure:")));
            foreach (string seen in new[] { "procedure: ProcedureMain", "CreateAvatar : window panel_createavatar/main", "ShopWindow\n    shop",
                "Dan01 : MeshRenderer, EggBehaviour", "desk_cld : EventTrigger", "panel Task/TaskBoard", "Match(Clone) : MatchGame", "Home1.wav : AudioSource",
                "Pointer : ControllerInput_Home, PetAgent, CardAgent, TaskAgent", "s10000 : Tutorial", "ZooPetLogic", "Rou : meat", "jy_wj_deskbutton_01 : Stone" })
                Assert.Contains(seen, first);
            // The account and password come from the login inputs n6 and n7. The second run must
            // show the same values, which proves they were kept in the Settings folder between
            // processes.
            string account = Regex.Match(first, "n6 : GTextInput text=\"(\\w+)\"").Groups[1].Value;
            string password = Regex.Match(first, "n7 : GTextInput text=\"(.+)\"").Groups[1].Value;
            Assert.NotEqual("1111", password);
            string second = player.Run(Show);
            Assert.Contains("procedure: ProcedureMain", second);
            Assert.Contains($"n6 : GTextInput text=\"{account}\"", second);
            Assert.Contains($"n7 : GTextInput text=\"{password}\"", second);
            Assert.DoesNotContain("CreateAvatar", second);
        }

        [Fact]
        public void TwoBattlePetsOfOneKindBothShowTheirIcon()
        {
            // Adds a pet with serial 90 and petID 101 to the prepared save and makes it a battle
            // pet. The dump must then show an icon under the second slot, pet2.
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
            // Clicking n9 with the account that already exists must leave the login window open,
            // and the next start must still log in without creating an avatar.
            Assert.Contains("LoginWindow : window", player.Run("wait 8\nclick LoginWindow/n9\nwait 1\nshow\nquit\n"));
            Assert.DoesNotContain("CreateAvatar", player.Run(Show));
        }

        /// <summary>
        /// With a null state no ServerState.txt is written. Each row gives the exact tip text
        /// expected, in English when a language switch came first.
        /// </summary>
        [Theory]
        [InlineData(null, false, "服务器维护中")]
        [InlineData("0;1.0.0", true, "Server is under maintenance")]
        [InlineData("1;2.0.0", true, "Need Update!")]
        [InlineData("1", false, "需要更新版本！")]
        public void TheGateRefusesAndStays(string state, bool english, string tip)
        {
            var player = new PlayerRun();
            // ServerState.txt goes under www/game. GAME_WWW points only the gate run at this
            // folder.
            string www = Path.Combine(player.Settings, "www"), game = Directory.CreateDirectory(Path.Combine(www, "game")).FullName;
            if (state != null) File.WriteAllText(Path.Combine(game, "ServerState.txt"), state);
            // A separate earlier run presses the language switch, so the saved preference makes
            // the gate run show English.
            if (english) player.Run("wait 8\nclick jy_wj_sz_01\nquit\n");
            // Only 4 seconds are waited, and the run must still be in ProcedureCheckServerState,
            // not past it.
            string output = player.Run("wait 4\nshow\nquit\n", ("GAME_WWW", www));
            Assert.Contains("procedure: ProcedureCheckServerState", output);
            Assert.Contains($"Text \"{tip}\"", output);
        }

        /// <summary>
        /// A window type with no members of its own, so a package's window can be opened without
        /// any game window logic.
        /// </summary>
        sealed class Blank : FairyGUIBaseWindow { }

        [Fact]
        public void AWindowOpenedTwiceWhileItsPackageLoadsIsMadeOnce()
        {
            var logged = new List<string>();
            // Records every Unity log message while frames run, so an exception raised inside the
            // frame loop is caught. The callback is cleared again before the asserts.
            Application.RegisterLogCallback((condition, stack, type) => logged.Add(condition));
            var ui = GameEntry.GetComponent<FairyGUIComponent>();
            ui.OpenUIForm<Blank>(new[] { "panel_createavatar" }, "panel_createavatar", "main", null);
            // The second open comes before any frame has run, so the package is still loading.
            // Only one window may result, and it must be showing.
            ui.OpenUIForm<Blank>(new[] { "panel_createavatar" }, "panel_createavatar", "main", null);
            InProcess.Frames(5);
            Application.RegisterLogCallback(null);
            Assert.DoesNotContain(logged, line => line.Contains("Exception"));
            Assert.True(ui.GetUIForm("panel_createavatar", "main").isShowing);
            // Disposed so later tests in the same process do not find this window.
            ui.Dispose("panel_createavatar", "main");
        }

        [Fact]
        public void AWindowWhosePackageFailsToLoadIsNotMade()
        {
            var ui = GameEntry.GetComponent<FairyGUIComponent>();
            ui.OpenUIForm<Blank>(new[] { "panel_none" }, "panel_none", "main", null);
            InProcess.Frames(5);
            // After five frames no form may be registered for a package that failed to load.
            Assert.Null(ui.GetUIForm("panel_none", "main"));
        }

        [Fact]
        public void ASceneLoadThatFailedCanBeAskedForAgain()
        {
            const string scene = "Assets/Assetslibrary/Scenes/Scenes/Loading.unity";
            XUtil.Init();
            XUtil.LoadScene(scene, false);
            // The failure event is fired by hand, so the first request counts as failed without a
            // real load error.
            GameEntry.GetComponent<EventComponent>().Fire(null, new LoadSceneFailureEventArgs { SceneAssetName = scene });
            InProcess.Frames(1);
            bool loaded = false;
            // The second request for the same scene must go through and call back within 45
            // frames.
            XUtil.LoadScene(scene, false, () => loaded = true);
            InProcess.Frames(45);
            Assert.True(loaded);
        }
    }
}
