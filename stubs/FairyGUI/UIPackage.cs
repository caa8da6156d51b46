// Stand-in for FairyGUI: UIPackage read from a plain text view file, UIObjectFactory, UIConfig, UIContentScaler.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace FairyGUI.Utils
{
    /// <summary>
    /// An empty class here, while FairyGUI's XML holds a parsed element with its attributes and
    /// children.
    /// </summary>
    public class XML { }
}

namespace FairyGUI
{
    public static class UIConfig
    {
        public static string defaultFont = string.Empty;
    }

    /// <summary>
    /// Carries no settings and scales nothing in this stub, while FairyGUI's component sets the UI
    /// content scale factor from the screen size.
    /// </summary>
    public class UIContentScaler : MonoBehaviour
    {
        /// <summary>
        /// Only MatchWidthOrHeight is defined here; FairyGUI's enum also has MatchWidth and
        /// MatchHeight.
        /// </summary>
        public enum ScreenMatchMode { MatchWidthOrHeight }
    }

    public static class UIObjectFactory
    {
        internal static Dictionary<string, Type> extensions = new Dictionary<string, Type>();
        public static void SetPackageItemExtension(string url, Type type) { extensions[url] = type; }
    }

    public class PackageItem
    {
        public UIPackage owner;
        public string id, name, baseType;
        internal ViewLine line;
    }

    // One line of a view file with the lines indented under it.
    class ViewLine
    {
        public string text;
        public List<ViewLine> kids = new List<ViewLine>();
    }

    public class UIPackage
    {
        public delegate UnityEngine.Object LoadResource(string name, string extension, Type type);

        static Dictionary<string, UIPackage> byId = new Dictionary<string, UIPackage>();
        static Dictionary<string, UIPackage> byName = new Dictionary<string, UIPackage>();
        public string id { get; private set; }
        public string name { get; private set; }
        public string assetPath { get; private set; }
        Dictionary<string, PackageItem> itemsById = new Dictionary<string, PackageItem>();
        Dictionary<string, PackageItem> itemsByName = new Dictionary<string, PackageItem>();

        // Resources path "UI/Config" reads Assets/Resources/UI/Config_fui.txt.
        public static UIPackage AddPackage(string assetPath)
        {
            if (byId.TryGetValue(assetPath, out var pkg)) return pkg;
            var asset = Resources.Load(assetPath + "_fui", typeof(TextAsset)) as TextAsset;
            if (asset == null) throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
            return Register(Parse(asset.text), assetPath);
        }

        public static UIPackage AddPackage(string assetPath, LoadResource loadFunc)
        {
            if (byId.TryGetValue(assetPath, out var pkg)) return pkg;
            var asset = loadFunc(assetPath + "_fui", ".bytes", typeof(TextAsset)) as TextAsset;
            if (asset == null) throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
            return Register(Parse(asset.text), assetPath);
        }

        // The bundle's file (e.g. StreamingAssets/ui/panel_login.dat) holds the package's view text.
        public static UIPackage AddPackage(AssetBundle bundle) => Register(Parse(bundle.text), null);

        static UIPackage Register(UIPackage pkg, string assetPath)
        {
            pkg.assetPath = assetPath;
            byId[pkg.id] = pkg;
            byName[pkg.name] = pkg;
            if (assetPath != null) byId[assetPath] = pkg;
            return pkg;
        }

        public static void RemovePackage(string packageIdOrName)
        {
            if (!byId.TryGetValue(packageIdOrName, out var pkg) && !byName.TryGetValue(packageIdOrName, out pkg))
                throw new Exception("FairyGUI: '" + packageIdOrName + "' is not a valid package id or name.");
            byId.Remove(pkg.id);
            if (pkg.assetPath != null) byId.Remove(pkg.assetPath);
            byName.Remove(pkg.name);
        }

        public static UIPackage GetByName(string name) => byName.TryGetValue(name, out var p) ? p : null;

        public static string GetItemURL(string pkgName, string resName)
        {
            var pkg = GetByName(pkgName);
            return pkg != null && pkg.itemsByName.TryGetValue(resName, out var pi) ? "ui://" + pkg.id + pi.id : null;
        }

        public static PackageItem GetItemByURL(string url)
        {
            if (url == null || !url.StartsWith("ui://") || url.Length < 13) return null;
            return byId.TryGetValue(url.Substring(5, 8), out var pkg) && pkg.itemsById.TryGetValue(url.Substring(13), out var pi) ? pi : null;
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            var pkg = GetByName(pkgName);
            return pkg != null && pkg.itemsByName.TryGetValue(resName, out var pi) ? Create(pi) : null;
        }

        public static GObject CreateObjectFromURL(string url)
        {
            var pi = GetItemByURL(url);
            return pi == null ? null : Create(pi);
        }

        // Builds a component item: its controllers, transitions and children, then ConstructFromXML.
        static GObject Create(PackageItem pi)
        {
            string url = "ui://" + pi.owner.id + pi.id;
            GObject obj = UIObjectFactory.extensions.TryGetValue(url, out var t) ? (GObject)Activator.CreateInstance(t) : NewObject(pi.baseType);
            obj.packageItem = pi;
            obj.name = pi.name;
            if (obj is GComponent com) pi.owner.Build(com, pi.line.kids);
            obj.ConstructFromXML(null);
            return obj;
        }

        static GObject NewObject(string type) => (GObject)Activator.CreateInstance(typeof(GObject).Assembly.GetType("FairyGUI." + type, true));

        void Build(GComponent com, List<ViewLine> lines)
        {
            foreach (var l in lines)
            {
                string s = l.text;
                int eq = s.IndexOf('='), colon = s.IndexOf(':');
                if (s.StartsWith("controller ") || s.StartsWith("transition "))
                {
                    string n = s.Substring(11, eq - 11).Trim(), v = s.Substring(eq + 1);
                    if (s[0] == 'c') com.controllers.Add(new Controller(n, Array.ConvertAll(v.Split(','), p => p.Trim())));
                    else com.transitions.Add(new Transition(n, float.Parse(v, CultureInfo.InvariantCulture)));
                    continue;
                }
                string name = s.Substring(0, colon).Trim(), type = s.Substring(colon + 1).Trim(), props = null;
                int paren = type.IndexOf('(');
                if (paren >= 0) { props = type.Substring(paren + 1, type.LastIndexOf(')') - paren - 1); type = type.Substring(0, paren).Trim(); }
                GObject child;
                if (type.StartsWith("ui://")) child = CreateObjectFromURL(type);
                else if (itemsByName.TryGetValue(type, out var pi)) child = Create(pi);
                else
                {
                    child = NewObject(type);
                    if (child is GComponent c) Build(c, l.kids);
                    child.ConstructFromXML(null);
                }
                child.name = name;
                com.AddChild(child);
                if (props != null) foreach (var p in props.Split(',')) SetProperty(child, p);
            }
        }

        static void SetProperty(GObject target, string assignment)
        {
            int eq = assignment.IndexOf('=');
            string key = assignment.Substring(0, eq).Trim(), value = assignment.Substring(eq + 1).Trim();
            var type = target.GetType();
            var prop = type.GetProperty(key);
            var f = prop == null ? type.GetField(key) : null;
            var t = prop?.PropertyType ?? f.FieldType;
            object v = t == typeof(Controller) ? target.parent.GetController(value) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
            if (prop != null) prop.SetValue(target, v); else f.SetValue(target, v);
        }

        // View file: "package <name> <8-char id>", then items "<kind> <name> [<id>] [: <base type>]" (kind
        // component, image, font...; id defaults to name; base type defaults to GComponent). Under a component,
        // indented two spaces: "controller <name> = page, page...", "transition <name> = <seconds>", or a child
        // "<name> : <type>[(member=value, ...)]" where type is an item of the package, a ui:// url, or a FairyGUI
        // type (GComponent, GButton, GTextField, GList...) that may hold its own lines indented under it; a
        // Controller member takes the name of a controller of the parent.
        static UIPackage Parse(string text)
        {
            var root = new ViewLine();
            var stack = new List<ViewLine> { root };
            foreach (var raw in text.Replace("\r", "").Split('\n'))
            {
                string t = raw.Trim();
                if (t.Length == 0 || t[0] == '#') continue;
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2 + 1;
                var line = new ViewLine { text = t };
                stack.RemoveRange(depth, stack.Count - depth);
                stack[depth - 1].kids.Add(line);
                stack.Add(line);
            }
            var head = root.kids[0].text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var pkg = new UIPackage { name = head[1], id = head[2] };
            for (int i = 1; i < root.kids.Count; i++)
            {
                var l = root.kids[i];
                int colon = l.text.IndexOf(':');
                var w = (colon < 0 ? l.text : l.text.Substring(0, colon)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var pi = new PackageItem { owner = pkg, name = w[1], id = w.Length > 2 ? w[2] : w[1], line = l,
                    baseType = colon < 0 ? "GComponent" : l.text.Substring(colon + 1).Trim() };
                pkg.itemsById[pi.id] = pi;
                pkg.itemsByName[pi.name] = pi;
            }
            return pkg;
        }
    }
}
