// Stand-in for the Unity engine: GameObject, Component, Behaviour and the scene registry (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        [NonSerialized] public readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool asset, keep;
        [NonSerialized] internal string sceneId;
        [NonSerialized] internal bool activeSelf0 = true;
        [NonSerialized] Transform tr;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { EngineHost.Activate(this); }
        internal GameObject(string name, bool asset)
        {
            this.name = name; this.asset = asset;
            tr = new Transform { gameObject = this }; components.Add(tr);
            all.Add(this);
        }

        internal static List<GameObject> SceneObjects() => all.Where(g => !g.asset && !g.destroyed).ToList();
        internal static List<GameObject> Roots() => all.Where(g => !g.asset && !g.destroyed && g.tr.parent == null).ToList();
        internal static void Forget(GameObject g) => all.RemoveAll(x => ReferenceEquals(x, g));

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf0;
        public bool activeInHierarchy => activeSelf0 && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (activeSelf0 == value) return;
            activeSelf0 = value;
            EngineHost.Refresh(this);
        }

        // Canvas and UI graphics need a RectTransform, as in Unity.
        internal Component AddInert(Type t)
        {
            if (t == typeof(Transform)) return tr;
            if (typeof(Transform).IsAssignableFrom(t))
            {
                var n = (Transform)Activator.CreateInstance(t, true);
                tr.MoveTo(n); components[components.IndexOf(tr)] = n; tr = n; n.gameObject = this;
                return n;
            }
            if ((t == typeof(Canvas) || typeof(UI.Graphic).IsAssignableFrom(t)) && !(tr is RectTransform)) AddInert(typeof(RectTransform));
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this; components.Add(c);
            return c;
        }
        public Component AddComponent(Type t) { Component c = AddInert(t); EngineHost.Refresh(this, false); return c; }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var r = new List<T>(); Collect(includeInactive, r); return r.ToArray(); }
        void Collect<T>(bool inactive, List<T> r)
        {
            if (!inactive && !activeInHierarchy) return;
            r.AddRange(GetComponents<T>());
            foreach (Transform c in tr.children.ToList()) c.gameObject.Collect(inactive, r);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too in this stub, unlike Unity, whose
            // GetComponentInParent skips inactive objects unless includeInactive is passed.
            for (Transform p = tr; p != null; p = p.parent) if (p.gameObject.GetComponent<T>() is T c && c != null) return c;
            return default;
        }

        public static GameObject Find(string name)
        {
            if (!name.Contains('/')) return SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            string p = name.TrimStart('/'); int i = p.IndexOf('/');
            string first = i < 0 ? p : p.Substring(0, i), rest = i < 0 ? null : p.Substring(i + 1);
            foreach (GameObject g in name.StartsWith("/") ? Roots() : Roots().Concat(SceneObjects()))
            {
                if (g.name != first || !g.activeInHierarchy) continue;
                Transform t = rest == null ? g.tr : g.tr.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public partial class Component : Object
    {
        [NonSerialized] GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public partial class Behaviour : Component
    {
        [NonSerialized] internal bool awoken, started, onEnabled;
        bool enabled0 = true;
        public bool enabled
        {
            get => enabled0;
            set { if (enabled0 == value) return; enabled0 = value; if (gameObject != null) EngineHost.Refresh(gameObject, false); }
        }
        public bool isActiveAndEnabled => enabled0 && gameObject.activeInHierarchy;
    }
}
