// Stand-in for the Unity engine: Resources, TextAsset and the loader of plain view files (prefabs, scenes) under Assets/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        public string text { get; set; } = "";
    }

    public static partial class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            // Only Assets/Resources under EngineHost.ProjectRoot is searched, unlike Unity, which
            // loads from every folder named Resources in the project.
            string dir = Path.Combine(EngineHost.ProjectRoot, "Assets", "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault() : null;
            // When no file matches, the call still goes on to LoadAsset, which gives a blank
            // placeholder for most types, unlike Unity, whose Resources.Load returns null when
            // nothing is found at the path.
            return ViewFile.LoadAsset(file ?? Path.Combine("Assets", "Resources", path), type);
        }
    }

    // Loader for the plain view files: one object a line, two spaces of indentation per level,
    // "Name : Component, Component(field=value, field=value)".
    public static partial class ViewFile
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .Where(x => x.Name == name || x.FullName == name).ToList();
            t = all.FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && !x.IsAbstract) ?? all.FirstOrDefault(x => typeof(Object).IsAssignableFrom(x)) ?? all.FirstOrDefault();
            if (t != null) types[name] = t;
            return t;
        }

        // Loads an asset by its path (relative to EngineHost.ProjectRoot, or absolute); cached per path and type.
        // A GameObject (or a component of one) comes from a view file; text files give TextAssets; anything else,
        // or a missing file, gives a blank placeholder of the asked-for type.
        public static Object LoadAsset(string path, Type type = null)
        {
            string full = Path.GetFullPath(Path.IsPathRooted(path) ? path : Path.Combine(EngineHost.ProjectRoot, path));
            string ext = Path.GetExtension(full).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(full);
            if (type == null || type == typeof(Object))
                type = ext == ".txt" || ext == ".xml" || ext == ".bytes" || ext == ".json" ? typeof(TextAsset)
                    : ext == ".png" || ext == ".jpg" || ext == ".tga" || ext == ".psd" ? typeof(Texture2D)
                    : ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip) : typeof(GameObject);
            if (assets.TryGetValue((full, type), out Object o) && !o.destroyed) return o;
            bool exists = File.Exists(full);
            if (type == typeof(TextAsset))
                o = exists ? new TextAsset { name = name, text = File.ReadAllText(full) } : null;
            else if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = exists ? Load(full) : new GameObject(name, true);
                o = type == typeof(GameObject) ? g : g.GetComponent(type) ?? g.AddInert(type);
            }
            else o = Placeholder(type, name);
            if (o != null) assets[(full, type)] = o;
            return o;
        }

        public static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type)) return new GameObject(name, true);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, true).AddInert(type);
            if (type == typeof(Texture)) type = typeof(Texture2D);
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        // Builds the file's hierarchy as a prefab asset (not in the scene) and returns its first root.
        public static GameObject Load(string file)
        {
            return Build(file).FirstOrDefault() ?? new GameObject(Path.GetFileNameWithoutExtension(file), true);
        }

        // Builds the file's objects outside the scene (no life cycle yet) and returns its roots.
        internal static List<GameObject> Build(string file)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            var later = new List<Action>();
            if (!File.Exists(file)) return roots;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                line = line.Trim();
                int sep = line.IndexOf(" :", StringComparison.Ordinal);
                string name = sep < 0 ? line : line.Substring(0, sep).Trim();
                var go = new GameObject(name, true);
                if (depth > stack.Count) depth = stack.Count;
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth == 0) roots.Add(go); else go.transform.SetParentRaw(stack[depth - 1].transform);
                stack.Add(go);
                if (sep < 0) continue;
                foreach (string comp in Split(line.Substring(sep + 2), ','))
                {
                    int p = comp.IndexOf('(');
                    string tn = (p < 0 ? comp : comp.Substring(0, p)).Trim();
                    if (tn.Length == 0) continue;
                    object target;
                    if (tn == "GameObject") target = go;
                    else
                    {
                        Type t = FindType(tn);
                        if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogWarning("View " + Path.GetFileName(file) + ": no component type " + tn); continue; }
                        target = go.GetComponent(t) is Component c && (t == typeof(Transform) || t == c.GetType()) ? c : go.AddInert(t);
                    }
                    if (p < 0) continue;
                    string args = comp.Substring(p + 1, comp.LastIndexOf(')') > p ? comp.LastIndexOf(')') - p - 1 : comp.Length - p - 1);
                    foreach (string a in Split(args, ','))
                    {
                        int eq = a.IndexOf('=');
                        if (eq < 0) continue;
                        string field = a.Substring(0, eq).Trim(), value = a.Substring(eq + 1).Trim();
                        later.Add(() => Set(target, field, value, roots, go, file));
                    }
                }
            }
            foreach (Action a in later) a();
            return roots;
        }

        static List<string> Split(string s, char by)
        {
            var r = new List<string>(); int depth = 0; bool q = false; var sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '"') q = !q;
                else if (!q && (c == '(' || c == '[' || c == '{')) depth++;
                else if (!q && (c == ')' || c == ']' || c == '}')) depth--;
                if (c == by && depth == 0 && !q) { r.Add(sb.ToString().Trim()); sb.Clear(); } else sb.Append(c);
            }
            if (sb.ToString().Trim().Length > 0) r.Add(sb.ToString().Trim());
            return r;
        }

        static void Set(object target, string field, string value, List<GameObject> roots, GameObject self, string file)
        {
            if (target is GameObject g && (field == "active" || field == "activeSelf")) { g.activeSelf0 = bool.Parse(value); return; }
            Type t = target.GetType();
            const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            PropertyInfo pi = t.GetProperty(field, bf);
            FieldInfo fi = pi == null || pi.SetMethod == null ? t.GetField(field, bf) : null;
            Type ft = fi?.FieldType ?? pi?.PropertyType;
            if (ft == null || fi == null && pi.SetMethod == null) { Debug.LogWarning("View " + Path.GetFileName(file) + ": no member " + t.Name + "." + field); return; }
            object v = Convert(value, ft, roots, self);
            if (fi != null) fi.SetValue(target, v); else pi.SetValue(target, v);
        }

        static object Convert(string s, Type t, List<GameObject> roots, GameObject self)
        {
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2).Replace("\\n", "\n");
            var ci = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(s, t, ci);
            float[] n() => s.Trim('(', ')', '[', ']').Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, ci)).ToArray();
            float at(float[] a, int i, float d) => i < a.Length ? a[i] : d;
            if (t == typeof(Vector2)) { var a = n(); return new Vector2(at(a, 0, 0), at(a, 1, 0)); }
            if (t == typeof(Vector3)) { var a = n(); return new Vector3(at(a, 0, 0), at(a, 1, 0), at(a, 2, 0)); }
            if (t == typeof(Quaternion)) { var a = n(); return Quaternion.Euler(at(a, 0, 0), at(a, 1, 0), at(a, 2, 0)); }
            if (t == typeof(Color)) { var a = n(); return new Color(at(a, 0, 0), at(a, 1, 0), at(a, 2, 0), at(a, 3, 1)); }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = Split(s.Trim('[', ']'), ';').Select(x => Convert(x, e, roots, self)).ToList();
                if (t.IsArray) { Array arr = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i); return arr; }
                var list = (IList)Activator.CreateInstance(t); foreach (object x in items) list.Add(x); return list;
            }
            if (typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t))
            {
                if (s == "null" || s.Length == 0) return null;
                GameObject found = null;
                int i = s.IndexOf('/');
                string first = i < 0 ? s : s.Substring(0, i);
                foreach (GameObject r in roots ?? new List<GameObject>())
                    if (r.name == first) { Transform x = i < 0 ? r.transform : r.transform.Find(s.Substring(i + 1)); if (x != null) { found = x.gameObject; break; } }
                found ??= self?.transform.Find(s)?.gameObject ?? GameObject.Find(s);
                if (found == null) return null;
                return t == typeof(GameObject) ? found : found.GetComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t))
                return s == "null" ? null : s.Contains('/') || s.Contains('.') ? LoadAsset(s, t) : Placeholder(t, s);
            return System.Convert.ChangeType(s, t, ci);
        }
    }
}
