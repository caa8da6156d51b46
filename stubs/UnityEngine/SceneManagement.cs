// Stand-in for the Unity engine: SceneManager and Scene (scenes are view files under Assets/, loaded on the next frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        internal string id;
        public string name => id == null ? null : Path.GetFileNameWithoutExtension(id);
        public string path => id;
        public int buildIndex => SceneManager.loaded.IndexOf(id);
        public bool isLoaded => id != null && SceneManager.loaded.Contains(id);
        public bool IsValid() => id != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() { string me = id; return GameObject.Roots().Where(g => g.sceneId == me).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a.id == b.id;
        public static bool operator !=(Scene a, Scene b) => a.id != b.id;
        public override bool Equals(object o) => o is Scene s && s.id == id;
        public override int GetHashCode() => id?.GetHashCode() ?? 0;
    }

    public static partial class SceneManager
    {
        internal static readonly List<string> loaded = new List<string> { "Assets/Launch.unity" };
        internal static string active = "Assets/Launch.unity";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;
        public static int sceneCount => loaded.Count;
        public static Scene GetActiveScene() => new Scene { id = active };
        public static bool SetActiveScene(Scene s)
        {
            if (!s.isLoaded) return false;
            Scene old = GetActiveScene(); active = s.id; activeSceneChanged?.Invoke(old, s); return true;
        }
        public static Scene GetSceneAt(int i) => new Scene { id = loaded[i] };
        public static Scene GetSceneByName(string name) => new Scene { id = loaded.FirstOrDefault(p => p == name || Path.GetFileNameWithoutExtension(p) == name) };
        public static Scene GetSceneByPath(string path) => new Scene { id = loaded.FirstOrDefault(p => p == path) };

        static string Resolve(string name)
        {
            if (name.Contains('/')) return Path.HasExtension(name) ? name : name + ".unity";
            string assets = Path.Combine(EngineHost.ProjectRoot, "Assets");
            string f = Directory.Exists(assets) ? Directory.GetFiles(assets, name + ".unity", SearchOption.AllDirectories).OrderBy(x => x).FirstOrDefault() : null;
            return f == null ? "Assets/" + name + ".unity" : Path.GetRelativePath(EngineHost.ProjectRoot, f).Replace('\\', '/');
        }

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(int index) => LoadScene(loaded[index]);
        public static void LoadScene(string name, LoadSceneMode mode) => LoadSceneAsync(name, mode);
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            string id = Resolve(name);
            EngineHost.Later(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject g in GameObject.Roots()) if (!g.keep) EngineHost.DestroyNow(g);
                    foreach (string s in loaded.ToList()) { loaded.Remove(s); sceneUnloaded?.Invoke(new Scene { id = s }); }
                    Time.levelStart = Time.time;
                }
                if (!loaded.Contains(id)) loaded.Add(id);
                if (mode == LoadSceneMode.Single) active = id;
                var roots = ViewFile.Build(Path.Combine(EngineHost.ProjectRoot, id));
                foreach (GameObject r in roots) { r.sceneId = id; EngineHost.Activate(r); }
                op.Finish();
                sceneLoaded?.Invoke(new Scene { id = id }, mode);
            });
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name).IsValid() ? GetSceneByName(name) : GetSceneByPath(Resolve(name)));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (!scene.isLoaded) return null;
            EngineHost.Later(() =>
            {
                foreach (GameObject g in scene.GetRootGameObjects()) EngineHost.DestroyNow(g);
                loaded.Remove(scene.id);
                if (active == scene.id) active = loaded.FirstOrDefault();
                op.Finish();
                sceneUnloaded?.Invoke(scene);
            });
            return op;
        }
        public static bool UnloadScene(string name) { UnloadSceneAsync(name); return true; }
    }
}
