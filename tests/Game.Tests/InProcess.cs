/*
 * Sets up the fixture for the "in process" tests. It points EngineHost at the project and a
 * settings folder, adds the framework components to one GameObject, loads the data tables, and
 * steps the engine a frame at a time. Listener records the KBEngine out-events a test registers it
 * for.
 */
using System;
using System.IO;
using CALMENO;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every test in the "in process" collection shares one InProcess instance.
    /// DisableParallelization keeps the collection from running alongside other tests.
    /// </summary>
    [CollectionDefinition("in process", DisableParallelization = true)]
    public class InProcessCollection : ICollectionFixture<InProcess> { }

    /// The game's framework objects in this process, with the data tables loaded from Assets/, for the rules the jobs rest on.
    public sealed class InProcess
    {
        public InProcess()
        {
            // Climbs from the test binary folder until a folder holding Game.sln is found. If none
            // is found, root becomes null and the loop throws.
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Game.sln"))) root = root.Parent;
            EngineHost.ProjectRoot = root.FullName;
            // A new PlayerRun is made only for its unique temp folder path.
            EngineHost.SettingsFolder = new PlayerRun().Settings;
            var framework = new GameObject("Game Framework");
            framework.AddComponent<BaseComponent>();
            framework.AddComponent<EventComponent>();
            framework.AddComponent<DataNodeComponent>();
            framework.AddComponent<SettingComponent>();
            framework.AddComponent<LocalizationComponent>();
            framework.AddComponent<ResourceComponent>();
            framework.AddComponent<SceneComponent>();
            framework.AddComponent<CoroutineComponent>();
            framework.AddComponent<FairyGUIComponent>();
            framework.AddComponent<EntityComponent>();
            framework.AddComponent<SoundComponent>();
            framework.AddComponent<SoundResourceComponent>();
            var tables = framework.AddComponent<DataTableComponent>();
            // Loads only these six tables by name.
            foreach (string name in new[] { "magic", "UiText_Lan", "CardLevelUP", "Item", "Quest", "effect" }) tables.LoadDataTable(name);
            // Two frames are stepped before any test uses the components.
            Frames(2);
        }

        public static void Frames(int count)
        {
            // Each EngineHost.Step call advances the hosted engine by one frame.
            for (int i = 0; i < count; i++) EngineHost.Step();
        }
    }

    /// Receives the KBEngine out-events that a test registers it for.
    public sealed class Listener
    {
        public readonly System.Collections.Generic.List<string> Heard = new System.Collections.Generic.List<string>();
        public object Last;

        public Listener(params string[] events)
        {
            // Each name is given both as the event name and as the method to call, so a registered
            // name must match one of the handler methods below.
            foreach (string e in events) KBEngine.Event.registerOut(e, this, e);
        }

        void OnReceiveChestFail() => Heard.Add("OnReceiveChestFail");
        void OnSetBattlePetsFail() => Heard.Add("OnSetBattlePetsFail");
        /// <summary>
        /// Last keeps the most recent argument: the new battle-pet value here, or the rewards
        /// dictionary in onGetScoreRewards.
        /// </summary>
        void OnBattlePetsChange(ulong before, ulong now) { Heard.Add("OnBattlePetsChange"); Last = now; }
        void onGetScoreRewards(System.Collections.Generic.Dictionary<int, int> items) { Heard.Add("onGetScoreRewards"); Last = items; }
    }
}
