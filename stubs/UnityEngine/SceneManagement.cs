// Stand-in for the Unity engine: SceneManager and Scene (a scene is a view file under Assets/, loaded on the next frame).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        internal string id;
        public string path => id;
    }

    public static partial class SceneManager
    {
        static readonly List<string> loaded = new List<string> { "Assets/Launch.unity" };
        static string active = loaded[0];
        public static Scene GetActiveScene() => new Scene { id = active };

        // A name with '/' is a path under EngineHost.ProjectRoot; a bare name is searched for under Assets/.
        static string Resolve(string name)
        {
            if (name.Contains('/')) return Path.HasExtension(name) ? name : name + ".unity";
            string assets = Path.Combine(EngineHost.ProjectRoot, "Assets");
            // A bare name matches any .unity file under Assets, taking the first in sorted path
            // order, unlike Unity, which looks the name up in the build settings scene list.
            string f = Directory.Exists(assets) ? Directory.GetFiles(assets, name + ".unity", SearchOption.AllDirectories).OrderBy(x => x).FirstOrDefault() : null;
            return f == null ? "Assets/" + name + ".unity" : Path.GetRelativePath(EngineHost.ProjectRoot, f).Replace('\\', '/');
        }

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            string id = Resolve(name);
            EngineHost.Later(() =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject g in GameObject.Roots()) if (!g.keep) EngineHost.DestroyNow(g);
                    loaded.Clear(); active = id;
                }
                if (!loaded.Contains(id)) loaded.Add(id);
                foreach (GameObject r in ViewFile.Build(Path.Combine(EngineHost.ProjectRoot, id))) { r.sceneId = id; EngineHost.Activate(r); }
                op.isDone = true;
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            string id = loaded.FirstOrDefault(p => p == name || Path.GetFileNameWithoutExtension(p) == name) ?? loaded.FirstOrDefault(p => p == Resolve(name));
            if (id == null) return null;
            var op = new AsyncOperation();
            EngineHost.Later(() =>
            {
                foreach (GameObject g in GameObject.Roots().Where(g => g.sceneId == id)) EngineHost.DestroyNow(g);
                loaded.Remove(id);
                if (active == id) active = loaded.FirstOrDefault();
                op.isDone = true;
            });
            return op;
        }
    }
}
