// Stand-in for the Unity engine: UnityEngine.Object (identity, "== null" for destroyed objects, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        [NonSerialized] readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string ownName;
        public virtual string name { get => ownName; set => ownName = value; }
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
        public override int GetHashCode() => id;
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static Object Instantiate(Object original) => Clone.Make(original, null);
        public static Object Instantiate(Object original, Transform parent) => Clone.Make(original, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Make(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Make(original, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A target under a parent marks its root object here, with no message; Unity logs a
            // warning when DontDestroyOnLoad is given an object that is not a root.
            if (go != null) { go = go.transform.root.gameObject; go.keep = true; go.sceneId = "DontDestroyOnLoad"; }
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => GameObject.SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled));
    }

    public sealed partial class SerializeField : Attribute { }

    // Deep copy of objects and hierarchies for Instantiate: serialized fields copied, references inside the copy remapped.
    internal static partial class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static Object Make(Object original, Transform parent)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object o = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, o, new Dictionary<object, object>());
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(srcGo, map);
            foreach (var kv in map.ToList()) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
            CopyFields(srcGo.transform, copy.transform, map);
            foreach (var kv in map.ToList()) if (kv.Key is Transform t && t != srcGo.transform) CopyFields(t, (Transform)kv.Value, map);
            copy.name = srcGo.name + "(Clone)";
            if (parent != null) copy.transform.SetParentRaw(parent);
            if (parent == null || !parent.gameObject.asset) EngineHost.Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelf0 = src.activeSelf };
            if (src.transform is RectTransform) go.AddInert(typeof(RectTransform));
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = go.AddInert(c.GetType());
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children) CopyTree(ch.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(Object); b = b.BaseType)
                foreach (FieldInfo fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.IsNotSerialized || fi.IsInitOnly || typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
                    if (b.Assembly == typeof(Object).Assembly || (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) && Serialized(fi.FieldType)) list.Add(fi);
                }
            return fieldCache[t] = list.ToArray();
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly
                || !t.IsGenericType && !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        public static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Value(f.GetValue(src), map));
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v is Delegate) return null;
            // A null plain object stays null in the copy, unlike Unity, whose serializer gives a
            // null field of a [Serializable] class a new instance.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            // Each UnityEvent in the copy starts with no listeners, unlike Unity's Instantiate,
            // which copies an event's persistent listeners.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // A plain object reached twice is copied once and the copy is shared, unlike Unity,
            // whose serializer gives each field of a plain [Serializable] class its own copy.
            if (map.TryGetValue(v, out var done)) return done;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length); map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t); map[v] = n;
                foreach (object e in (IList)v) n.Add(Value(e, map));
                return n;
            }
            if (v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(t); map[v] = n;
                foreach (DictionaryEntry e in d) n[Value(e.Key, map)] = Value(e.Value, map);
                return n;
            }
            if (t.IsValueType) return v;
            if (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable))
            {
                object n = Activator.CreateInstance(t, true); map[v] = n;
                // Every non-readonly field of a nested object is copied here, private ones
                // included; Unity copies only the serialized fields of a nested class and leaves
                // the rest at their initial values.
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!fi.IsInitOnly) fi.SetValue(n, Value(fi.GetValue(v), map));
                return n;
            }
            return v;
        }
    }
}
