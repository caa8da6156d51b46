// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, SystemInfo and Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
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
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelStart;
        internal static float levelStart;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        public static float smoothDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step; unscaledTime += step; realtimeSinceStartup += step;
            deltaTime = step * timeScale; time += deltaTime;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Debug
    {
        public static bool isDebugBuild => true;
        static void Write(LogType t, string s, string stack = "")
        {
            Console.WriteLine("[" + (t == LogType.Log ? "Log" : t.ToString()) + "] " + s);
            Application.Raise(s, stack, t);
        }
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Write(LogType.Log, S(message));
        public static void Log(object message, Object context) => Write(LogType.Log, S(message));
        public static void LogWarning(object message) => Write(LogType.Warning, S(message));
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, S(message));
        public static void LogError(object message) => Write(LogType.Error, S(message));
        public static void LogError(object message, Object context) => Write(LogType.Error, S(message));
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim(), e.StackTrace ?? "");
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c, float d = 0) { }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, S(message)); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static readonly List<LogCallback> registered = new List<LogCallback>();
        public static void RegisterLogCallback(LogCallback handler) { registered.Clear(); if (handler != null) registered.Add(handler); }
        internal static void Raise(string s, string stack, LogType t)
        {
            logMessageReceived?.Invoke(s, stack, t);
            foreach (LogCallback h in registered.ToList()) h(s, stack, t);
        }
        public static string dataPath => Path.Combine(EngineHost.ProjectRoot, "Assets").Replace('\\', '/');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath => Dir("persistent");
        public static string temporaryCachePath => Dir("cache");
        static string Dir(string n) { string d = Path.Combine(EngineHost.SettingsFolder, n); Directory.CreateDirectory(d); return d.Replace('\\', '/'); }
        public static RuntimePlatform platform => RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";
        public static string unityVersion => "5.6.0f3";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { }
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string from;
        static string File0 => Path.Combine(EngineHost.SettingsFolder, "PlayerPrefs.txt");
        static Dictionary<string, object> D
        {
            get
            {
                if (data != null && from == File0) return data;
                from = File0;
                data = new Dictionary<string, object>();
                if (File.Exists(File0))
                    foreach (string line in File.ReadAllLines(File0))
                    {
                        string[] p = line.Split('\t'); if (p.Length < 3) continue;
                        string k = Un(p[0]), v = Un(p[2]);
                        data[k] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Un(string s) => s.Replace("\\\\", "\u0001").Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\u0001", "\\");
        public static void Save()
        {
            File.WriteAllLines(File0, D.Select(kv => Esc(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Esc(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        static void Set(string k, object v) { D[k] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }
    }

    public static partial class SystemInfo
    {
        static string id, from;
        public static string deviceUniqueIdentifier
        {
            get
            {
                string f = Path.Combine(EngineHost.SettingsFolder, "device-id.txt");
                if (id != null && from == f) return id;
                from = f; id = null;
                if (File.Exists(f)) id = File.ReadAllText(f).Trim();
                if (string.IsNullOrEmpty(id)) { id = Guid.NewGuid().ToString("N"); File.WriteAllText(f, id); }
                return id;
            }
        }
        public static string deviceModel => "Stand-in";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int systemMemorySize => 4096;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi => 96;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static partial class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
}
