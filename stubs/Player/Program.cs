// Stand-in for the Unity player: builds the launch scene, starts the servers, runs frames and obeys the input commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            EngineHost.ProjectRoot = FindRoot();
            EngineHost.SettingsFolder = Environment.GetEnvironmentVariable("GAME_SETTINGS") ?? Path.Combine(EngineHost.ProjectRoot, ".settings");
            Directory.CreateDirectory(EngineHost.SettingsFolder);
            int port = Server.GameServer.Start();
            // The game's web host is redirected to the loopback HTTP server started just above.
            EngineHost.HostMap["203.0.113.10:85"] = "127.0.0.1:" + port;
            BuildLaunchScene();
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            string line;
            // Commands come one per line, from the file named in the first argument or else from
            // standard input. The run stops at quit or at the end of input.
            while ((line = input.ReadLine()) != null)
            {
                if (!Obey(line.Trim())) break;
            }
            EngineHost.Quit();
            Console.Out.Flush();
            return 0;
        }

        static string FindRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
                }
            }
            throw new DirectoryNotFoundException("Game.sln not found above " + Directory.GetCurrentDirectory());
        }

        static void BuildLaunchScene()
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<Block>();
            camera.AddComponent<HandleInput>();
            new GameObject("Tip").AddComponent<Tip>();
            new GameObject("Hint").AddComponent<Tooltip>();
            // The player's rig stays over the scenes: home and battle move it to their seats.
            var rig = new GameObject("Player");
            foreach (string name in new[] { "Head", "Controller", "Controller/Model", "Controller/Pointer" })
                new GameObject(name.Substring(name.LastIndexOf('/') + 1)).transform.SetParent(name.Contains('/') ? rig.transform.Find("Controller") : rig.transform);
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            new GameObject("loading").AddComponent<loading>();

            var framework = new GameObject("Game Framework");
            var ui = new GameObject("UI");
            ui.transform.SetParent(framework.transform);
            var canvas = new GameObject("LodingCanvas");
            canvas.transform.SetParent(ui.transform);
            var loadingUI = canvas.AddComponent<LoadingUI>();
            loadingUI.Image = Child<UnityEngine.UI.RawImage>(canvas, "Image");
            loadingUI.ProgressImage = Child<UnityEngine.UI.Slider>(loadingUI.Image.gameObject, "ProgressImage");
            loadingUI.ProgressTxt = Child<UnityEngine.UI.Text>(canvas, "ProgressTxt");
            loadingUI.ProgressTxt.gameObject.SetActive(false);

            var game = typeof(Game.ProcedureLaunch).Assembly;
            var baseComponent = framework.AddComponent<BaseComponent>();
            baseComponent.EditorResourceMode = false;
            var resource = framework.AddComponent<ResourceComponent>();
            // Resources load from packages unless GAME_RESOURCE_MODE names another ResourceMode
            // value; a name outside the enum makes Enum.Parse throw.
            resource.ResourceMode = (GameFramework.Resource.ResourceMode)Enum.Parse(typeof(GameFramework.Resource.ResourceMode),
                Environment.GetEnvironmentVariable("GAME_RESOURCE_MODE") ?? "Package");
            // Each concrete framework component in the game assembly is added here, except the
            // three added by hand, so ProcedureComponent is added after all of them.
            foreach (Type t in game.GetTypes().Where(t => typeof(GameFrameworkComponent).IsAssignableFrom(t) && !t.IsAbstract
                && t != typeof(BaseComponent) && t != typeof(ResourceComponent) && t != typeof(ProcedureComponent)))
            {
                framework.AddComponent(t);
            }
            var procedures = framework.AddComponent<ProcedureComponent>();
            string entrance = Environment.GetEnvironmentVariable("GAME_ENTRANCE") ?? "Game.ProcedureLaunch";
            var all = game.GetTypes().Where(t => typeof(GameFramework.Procedure.ProcedureBase).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            procedures.SetProcedures(all.Select(t => t.FullName).ToArray(), entrance);
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child.AddComponent<T>();
        }

        static bool touched;

        static bool Obey(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // wait takes seconds, divides them by the frame step and rounds, so time only
                    // advances in whole frames; a wait shorter than half a step runs no frame.
                    int frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / EngineHost.FrameStep);
                    for (int i = 0; i < frames; i++) EngineHost.Step();
                    break;
                case "show":
                    var current = GameEntry.GetComponent<ProcedureComponent>().CurrentProcedure;
                    Console.WriteLine("procedure: " + (current == null ? "none" : current.GetType().FullName));
                    Console.Write(FairyGUI.StageHost.Dump());
                    Console.Write(EngineHost.DumpScene());
                    break;
                case "key":
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    EngineHost.Step();
                    break;
                case "head":
                    EngineHost.SetHead(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
                    EngineHost.Step();
                    break;
                case "swipe":
                    // The touch lands on the pad under the held pointer at the first swipe, then slides.
                    if (!touched) touched = FairyGUI.StageHost.Pointer("touch", FairyGUI.GRoot.inst.touchTarget);
                    Vector2 at = GvrController.TouchPos;
                    GvrController.TouchPos = new Vector2(at.x + float.Parse(w[1], CultureInfo.InvariantCulture), at.y + float.Parse(w[2], CultureInfo.InvariantCulture));
                    EngineHost.Step();
                    break;
                case "type":
                    var field = FairyGUI.StageHost.FindByPath(w[1]);
                    if (field == null || !FairyGUI.StageHost.TypeText(field, string.Join(" ", w.Skip(2)))) Console.WriteLine("no text input " + w[1]);
                    break;
                case "click": case "enter": case "exit": case "down": case "up": case "drag":
                    // down puts the touch back at the pad centre and clears touched, so the next
                    // swipe starts a new touch.
                    if (w[0] == "down")
                    {
                        GvrController.TouchPos = new Vector2(0.5f, 0.5f);
                        touched = false;
                    }
                    Pointer(w[0], w[1], w.Length > 2 ? w[2] : null);
                    EngineHost.Step();
                    break;
                default:
                    Console.WriteLine("unknown command " + w[0]);
                    break;
            }
            return true;
        }

        static void Pointer(string kind, string path, string to)
        {
            var gui = FairyGUI.StageHost.FindByPath(path);
            if (gui != null)
            {
                FairyGUI.StageHost.Pointer(kind, gui, to == null ? null : FairyGUI.StageHost.FindByPath(to));
                return;
            }
            var go = EngineHost.Find(path);
            if (go == null)
            {
                Console.WriteLine("nothing at " + path);
                return;
            }
            EngineHost.Pointer(kind, go, to == null ? null : EngineHost.Find(to));
        }
    }
}
