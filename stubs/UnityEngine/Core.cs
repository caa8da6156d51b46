// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, SystemInfo and Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            // Each frame the clock moves by exactly the given step (EngineHost.FrameStep), so
            // deltaTime and time follow that fixed amount, unlike Unity, where they follow the
            // measured frame time.
            deltaTime = step; time += deltaTime;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    // Each message is one line on standard output: "[Log] text", "[Warning] text", "[Error] text", "[Exception] text".
    public static partial class Debug
    {
        static void Write(LogType t, string s, string stack = "")
        {
            Console.WriteLine("[" + t + "] " + s);
            Application.Raise(s, stack, t);
        }
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Write(LogType.Log, S(message));
        public static void LogWarning(object message) => Write(LogType.Warning, S(message));
        public static void LogError(object message) => Write(LogType.Error, S(message));
        public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim(), e.StackTrace ?? "");
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback callback;
        public static void RegisterLogCallback(LogCallback handler) => callback = handler;
        internal static void Raise(string s, string stack, LogType t) => callback?.Invoke(s, stack, t);
        public static string dataPath => Path.Combine(EngineHost.ProjectRoot, "Assets").Replace('\\', '/');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath { get { string d = Path.Combine(EngineHost.SettingsFolder, "persistent"); Directory.CreateDirectory(d); return d.Replace('\\', '/'); } }
        /// <summary>
        /// Only the three player values are ever returned, picked from the host operating system,
        /// so code here never sees WindowsEditor, unlike Unity running in the editor.
        /// </summary>
        public static RuntimePlatform platform => RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    }

    // Saved to PlayerPrefs.txt in EngineHost.SettingsFolder on every change.
    public static partial class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string from;
        static string PrefsFile => Path.Combine(EngineHost.SettingsFolder, "PlayerPrefs.txt");
        static Dictionary<string, string> D
        {
            get
            {
                if (data != null && from == PrefsFile) return data;
                from = PrefsFile;
                data = new Dictionary<string, string>();
                if (File.Exists(from))
                    foreach (string line in File.ReadAllLines(from)) { int i = line.IndexOf('\t'); if (i > 0) data[Un(line.Substring(0, i))] = Un(line.Substring(i + 1)); }
                return data;
            }
        }
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Un(string s) => s.Replace("\\\\", "\u0001").Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\u0001", "\\");
        public static void Save() => File.WriteAllLines(PrefsFile, D.Select(kv => Esc(kv.Key) + "\t" + Esc(kv.Value)));
        public static void SetString(string key, string value) { D[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static partial class SystemInfo
    {
        static string id, from;
        // Generated once and kept in device-id.txt in EngineHost.SettingsFolder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string f = Path.Combine(EngineHost.SettingsFolder, "device-id.txt");
                if (id != null && from == f) return id;
                from = f; id = File.Exists(f) ? File.ReadAllText(f).Trim() : null;
                if (string.IsNullOrEmpty(id)) { id = Guid.NewGuid().ToString("N"); File.WriteAllText(f, id); }
                return id;
            }
        }
    }

    public static partial class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1920 by 1080 in this stub, unlike Unity, which reports the
        /// actual screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}
