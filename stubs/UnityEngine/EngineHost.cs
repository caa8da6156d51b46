// Stand-in for the Unity engine: the player loop (frames, life cycle, destroys) and the host API used by the Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static string ProjectRoot { get; set; } = Directory.GetCurrentDirectory();
        static string settings;
        public static string SettingsFolder
        {
            get
            {
                settings ??= Environment.GetEnvironmentVariable("GAME_SETTINGS") is string s && s.Length > 0 ? s : Path.Combine(ProjectRoot, ".settings");
                Directory.CreateDirectory(settings);
                return settings;
            }
            set => settings = value;
        }
        /// <summary>
        /// Every Step advances game time by this fixed amount, however long the frame really took,
        /// so timing in this stub does not follow the wall clock as it does in Unity.
        /// </summary>
        public static float FrameStep { get; set; } = 1f / 30;
        public static Dictionary<string, string> HostMap { get; } = new Dictionary<string, string>();
        public static event Action OnFrame;

        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        public static void Step()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            foreach (Action a in later.ToList()) { later.Remove(a); a(); }
            foreach (MonoBehaviour m in live.ToList())
                if (m.onEnabled && !m.started && !m.destroyed) { m.started = true; Call(m, "Start", null); }
            Physics.Step();
            foreach (MonoBehaviour m in live.ToList())
                if (m.onEnabled && m.started && !m.destroyed) Call(m, "Update", null);
            OnFrame?.Invoke();
            Coroutines.Run(false);
            Animator.StepAll();
            foreach (MonoBehaviour m in live.ToList())
                if (m.onEnabled && m.started && !m.destroyed) Call(m, "LateUpdate", null);
            Coroutines.Run(true);
            foreach (var d in destroys.ToList())
                if (d.due <= Time.time) { destroys.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
            live.RemoveAll(m => m.destroyed);
        }

        public static void PressKey(KeyCode k) => Input.Press(k);

        // Turns the VR head: the main camera's local rotation.
        public static void SetHead(float pitch, float yaw)
        {
            Camera c = Camera.main;
            if (c != null) c.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
        }

        // OnApplicationQuit for every behaviour, then the scene is torn down, newest root objects first.
        public static void Quit()
        {
            foreach (MonoBehaviour m in live.ToList()) if (!m.destroyed) Call(m, "OnApplicationQuit", null);
            foreach (GameObject g in Enumerable.Reverse(GameObject.Roots())) DestroyNow(g);
        }

        // Message methods by name, private ones too, cached per type: with an argument the one-parameter form is
        // preferred (the parameterless one also serves); without, only the parameterless form.
        static MethodInfo Find(Type t, string name, bool withArg)
        {
            if (methods.TryGetValue((t, name, withArg), out var mi)) return mi;
            for (Type b = t; b != null && b != typeof(object) && mi == null; b = b.BaseType)
                mi = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= (withArg ? 1 : 0) && !x.IsGenericMethodDefinition)
                    .OrderBy(x => -x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name, withArg)] = mi;
        }

        // An IEnumerator result of Start or an On... message runs as a coroutine.
        internal static void Call(MonoBehaviour m, string name, object arg)
        {
            if (CallRaw(m, name, arg) is IEnumerator ie && (name == "Start" || name.StartsWith("On"))) m.StartCoroutine(ie);
        }
        internal static object CallRaw(MonoBehaviour m, string name, object arg)
        {
            MethodInfo mi = Find(m.GetType(), name, arg != null);
            if (mi == null) return null;
            try { return mi.Invoke(m, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        static readonly List<Action> later = new List<Action>();
        internal static void Later(Action a) => later.Add(a);

        internal static void Activate(GameObject go)
        {
            if (go.transform.parent == null && go.sceneId == null) go.sceneId = SceneManagement.SceneManager.GetActiveScene().path;
            SetAsset(go, false);
            Refresh(go);
        }
        static void SetAsset(GameObject go, bool a)
        {
            go.asset = a;
            foreach (Transform c in go.transform.children) SetAsset(c.gameObject, a);
        }

        internal static void Refresh(GameObject go, bool recursive = true)
        {
            if (go.asset || go.destroyed) return;
            bool act = go.activeInHierarchy;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour m) || m.destroyed) continue;
                if (!m.awoken && act)
                {
                    m.awoken = true; live.Add(m);
                    Call(m, "Awake", null);
                    if (m.destroyed || go.destroyed) continue;
                    act = go.activeInHierarchy;
                }
                bool want = act && m.enabled && m.awoken;
                if (want == m.onEnabled) continue;
                m.onEnabled = want;
                Call(m, want ? "OnEnable" : "OnDisable", null);
                if (!want && !go.activeInHierarchy) m.StopAllCoroutines();
            }
            if (recursive) foreach (Transform t in go.transform.children.ToList()) Refresh(t.gameObject);
        }

        internal static void ScheduleDestroy(Object o, float t) => destroys.Add((o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                Disable(go);
                Kill(go);
                go.transform.parent0?.children.RemoveAll(x => ReferenceEquals(x, go.transform));
                go.transform.parent0 = null;
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour m) { if (m.onEnabled) { m.onEnabled = false; Call(m, "OnDisable", null); } End(m); }
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                c.destroyed = true;
            }
            else o.destroyed = true;
        }
        static void Disable(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour m && m.onEnabled && !m.destroyed) { m.onEnabled = false; Call(m, "OnDisable", null); }
            foreach (Transform t in go.transform.children.ToList()) Disable(t.gameObject);
        }
        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToList()) { if (c is MonoBehaviour m) End(m); c.destroyed = true; }
            foreach (Transform t in go.transform.children.ToList()) Kill(t.gameObject);
            go.destroyed = true;
            GameObject.Forget(go);
        }
        static void End(MonoBehaviour m)
        {
            m.StopAllCoroutines();
            if (m.awoken && !m.destroyed) Call(m, "OnDestroy", null);
            m.destroyed = true;
        }

        // The active scene objects in the order show prints them, with their depth and shown name: a name that repeats among
        // siblings gets "#1", "#2"...
        static List<(string name, GameObject go, int depth)> Shown()
        {
            var list = new List<(string, GameObject, int)>();
            void Walk(IEnumerable<GameObject> siblings, int depth)
            {
                var seen = new Dictionary<string, int>();
                foreach (GameObject g in siblings.Where(g => g.activeSelf))
                {
                    seen[g.name] = seen.TryGetValue(g.name, out int n) ? n + 1 : 0;
                    list.Add((seen[g.name] > 0 ? g.name + "#" + seen[g.name] : g.name, g, depth));
                    Walk(g.transform.children.Select(t => t.gameObject), depth + 1);
                }
            }
            Walk(GameObject.Roots(), 0);
            return list;
        }

        // A path as GameObject.Find takes it, or one that starts with a shown name such as "Kapai(Clone)#1" (the first so shown).
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            if (!first.Contains('#')) return GameObject.Find(path);
            GameObject g = Shown().Find(s => s.name == first).go;
            Transform t = g == null || slash < 0 ? g?.transform : g.transform.Find(path.Substring(slash + 1));
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        public static string DumpScene()
        {
            var sb = new StringBuilder();
            foreach (var (name, g, depth) in Shown())
            {
                sb.Append(' ', depth * 2).Append(name);
                var comps = g.components.Where(c => !(c is Transform) || c is RectTransform).Select(c => c.GetType().Name).ToList();
                if (comps.Count > 0) sb.Append(" : ").Append(string.Join(", ", comps));
                foreach (Component c in g.components)
                {
                    PropertyInfo p = c is Transform ? null : c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
                    if (p != null && p.PropertyType == typeof(string) && p.GetValue(c) is string s && s.Length > 0) sb.Append(" \"").Append(s.Replace("\n", "\\n")).Append('"');
                }
                if (g.GetComponent<Animator>() is Animator a && a.State.Length > 0) sb.Append(" [animator=").Append(a.State).Append(']');
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
