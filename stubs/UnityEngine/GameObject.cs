// Stand-in for the Unity engine: GameObject, Component and the scene registry (nothing is drawn).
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
        public GameObject(string name) : this(name, EngineHost.LoadingAsset) { EngineHost.Activate(this); }
        public GameObject(string name, params Type[] types) : this(name, EngineHost.LoadingAsset)
        {
            foreach (Type t in types) AddInert(t);
            EngineHost.Activate(this);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name; this.asset = asset;
            tr = new Transform(); tr.gameObject = this; components.Add(tr);
            all.Add(this);
        }

        public static IEnumerable<GameObject> SceneObjects() => all.Where(g => !g.asset && !g.destroyed).ToList();
        public static IEnumerable<GameObject> Roots() => all.Where(g => !g.asset && !g.destroyed && g.tr.parent == null).ToList();
        internal static void Forget(GameObject g) => all.RemoveAll(x => ReferenceEquals(x, g));

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf0;
        public bool activeInHierarchy => activeSelf0 && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public SceneManagement.Scene scene => new SceneManagement.Scene { id = tr.root.gameObject.sceneId };
        public void SetActive(bool value)
        {
            if (activeSelf0 == value) return;
            activeSelf0 = value;
            EngineHost.Refresh(this);
        }
        public bool CompareTag(string t) => tag == t;

        internal void SetTransform(Transform t) { tr = t; }
        internal Component AddInert(Type t)
        {
            if (t == typeof(Transform)) return tr;
            if (typeof(Transform).IsAssignableFrom(t))
            {
                var n = (Transform)Activator.CreateInstance(t, true);
                tr.MoveTo(n); components[components.IndexOf(tr)] = n; tr = n; n.gameObject = this;
                return n;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this; components.Add(c);
            return c;
        }
        public Component AddComponent(Type t) { Component c = AddInert(t); EngineHost.Refresh(this, false); return c; }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(string className) => AddComponent(ViewFile.FindType(className));

        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public Component[] GetComponents(Type t) => components.Where(c => t.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> result) { result.Clear(); result.AddRange(GetComponents<T>()); }
        public Component GetComponentInChildren(Type t) => GetComponentInChildren(t, false);
        public Component GetComponentInChildren(Type t, bool includeInactive) => GetComponentsInChildren(t, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
        {
            var r = new List<Component>(); Collect(t, includeInactive, r); return r.ToArray();
        }
        void Collect(Type t, bool inactive, List<Component> r)
        {
            if (!inactive && !activeInHierarchy) return;
            r.AddRange(GetComponents(t));
            foreach (Transform c in tr.children.ToList()) c.gameObject.Collect(t, inactive, r);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component GetComponentInParent(Type t)
        {
            for (Transform p = tr; p != null; p = p.parent) { Component c = p.gameObject.GetComponent(t); if (c != null) return c; }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            for (Transform p = tr; p != null; p = p.parent) if (includeInactive || p.gameObject.activeInHierarchy) r.AddRange(p.gameObject.GetComponents<T>());
            return r.ToArray();
        }

        public void SendMessage(string method) => SendMessage(method, null);
        public void SendMessage(string method, object value, SendMessageOptions o = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in components.ToList()) if (c is MonoBehaviour m) EngineHost.Call(m, method, value);
        }
        public void SendMessage(string method, SendMessageOptions o) => SendMessage(method, null, o);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            SendMessage(method, value, o);
            foreach (Transform c in tr.children.ToList()) c.gameObject.BroadcastMessage(method, value, o);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string p = name.TrimStart('/'); int i = p.IndexOf('/');
                string first = i < 0 ? p : p.Substring(0, i), rest = i < 0 ? null : p.Substring(i + 1);
                foreach (GameObject r in Roots())
                {
                    if (r.name != first || !r.activeInHierarchy) continue;
                    Transform t = rest == null ? r.tr : r.tr.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (name.StartsWith("/")) return null;
                foreach (GameObject g in SceneObjects())
                    if (g.name == first && g.activeInHierarchy && g.tr.parent != null)
                    {
                        Transform t = rest == null ? g.tr : g.tr.Find(rest);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider>(); else g.AddComponent<BoxCollider>();
            return g;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public partial class Component : Object
    {
        [NonSerialized] GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type t) => go.GetComponents(t);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public Component GetComponentInParent(Type t) => go.GetComponentInParent(t);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string method) => go.SendMessage(method);
        public void SendMessage(string method, object value, SendMessageOptions o = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, o);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(method, value, o);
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
