// Stand-in for FairyGUI: the stage's per-frame work and the host's view of the open windows and panels.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    // Paths: "<root>/<child>/<child>..." where root is a shown window's class name (its content pane), an
    // active UIPanel's componentName (its ui) or the name of another GRoot child, with "#1", "#2"... added
    // when a root name repeats; each further segment is the first child with that name, or "#N" for the
    // child at index N.
    public static class StageHost
    {
        internal static void Tick()
        {
            float dt = Time.deltaTime;
            GTweener.active.RemoveAll(t => t.Step(dt));
            foreach (var t in Transition.active.ToArray()) Safe(() => t.Step(dt));
            var staged = new List<GComponent>();
            foreach (var r in Roots()) Collect((r.Item3 as GComponent) ?? r.Item2, staged);
            foreach (var c in staged) if (!c.disposed) Safe(c.Update);
        }

        // As in Unity, an exception in per-frame work is logged and the frame goes on.
        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void Collect(GComponent c, List<GComponent> list)
        {
            if (c == null || !c.visible) return;
            list.Add(c);
            foreach (var o in c.children) Collect(o as GComponent, list);
        }

        // (root name, root component, the GRoot child or null for a panel); a repeated name gets "#1", "#2"...
        static List<(string, GComponent, GObject)> Roots()
        {
            var list = new List<(string, GComponent, GObject)>();
            var seen = new Dictionary<string, int>();
            void Add(string name, GComponent com, GObject top)
            {
                seen[name] = seen.TryGetValue(name, out int n) ? n + 1 : 0;
                list.Add((seen[name] > 0 ? name + "#" + seen[name] : name, com, top));
            }
            foreach (var o in GRoot.inst.children)
                if (o is Window w) Add(w.GetType().Name, w.contentPane, w);
                else Add(o.name.Length > 0 ? o.name : o.GetType().Name, o as GComponent, o);
            foreach (var p in UIPanel.all)
                if (p.gameObject.activeInHierarchy && p.createdUI != null) Add(p.componentName, p.createdUI, null);
            return list;
        }

        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var (name, com, top) in Roots())
            {
                sb.Append(name).Append(" : ").Append(top is Window ? "window " : top == null ? "panel " : "")
                  .Append(com == null ? top.GetType().Name : com.packageItem != null ? com.packageItem.owner.name + "/" + com.packageItem.name : com.GetType().Name);
                if (com != null) { Controllers(sb, com); sb.Append(com.visible ? "" : " hidden").AppendLine(); Children(sb, com, 1); }
                else sb.AppendLine();
            }
            return sb.ToString();
        }

        static void Children(StringBuilder sb, GComponent com, int depth)
        {
            for (int i = 0; i < com.numChildren; i++)
            {
                var o = com.GetChildAt(i);
                sb.Append(' ', depth * 2).Append(o.name.Length > 0 ? o.name : "#" + i).Append(" : ").Append(o.GetType().Name);
                if (o is GTextField || o is GButton || o is GComboBox) sb.Append(" text=\"").Append(o.text).Append('"');
                if (o is GLoader l && l.url != null) sb.Append(" url=").Append(l.url);
                if (o is GButton b && b.icon != null) sb.Append(" icon=").Append(b.icon);
                if (o is GProgressBar p) sb.Append(" value=").Append(p.value);
                if (!o.visible) sb.Append(" hidden");
                if (o is GComponent c) { Controllers(sb, c); sb.AppendLine(); Children(sb, c, depth + 1); }
                else sb.AppendLine();
            }
        }

        static void Controllers(StringBuilder sb, GComponent c)
        {
            foreach (var ctrl in c.controllers) sb.Append(" [").Append(ctrl.name).Append('=').Append(ctrl.selectedPage).Append(']');
        }

        public static GObject FindByPath(string path)
        {
            var parts = path.Split('/');
            foreach (var (name, com, _) in Roots())
            {
                if (name != parts[0]) continue;
                GObject o = com;
                for (int i = 1; i < parts.Length && o != null; i++)
                {
                    var c = o as GComponent;
                    if (c == null) return null;
                    o = parts[i].StartsWith("#") ? (int.TryParse(parts[i].Substring(1), out int n) && n < c.numChildren ? c.GetChildAt(n) : null) : c.GetChild(parts[i]);
                }
                return o;
            }
            return null;
        }

        static void Bubble(GObject target, string type, object data = null)
        {
            var context = new EventContext { type = type, data = data };
            for (var o = target; o != null; o = o.parent) o.Dispatch(context);
        }

        // kind: click, enter (onRollOver), exit (onRollOut), down (onTouchBegin), up (onTouchEnd),
        // drag (touch begin, onDragStart; unless prevented onDragMove, onDrop on dragTo, onDragEnd; touch end on dragTo).
        // GRoot.touchTarget follows the pointer; the same kind then goes to EngineHost.Pointer with the objects'
        // GameObjects, which sets the mouse button (GvrController) state and reaches scene handlers above them.
        public static bool Pointer(string kind, GObject target, GObject dragTo = null)
        {
            if (target == null) return false;
            var root = GRoot.inst;
            switch (kind)
            {
                case "click": root.touchTarget = target; Bubble(target, "onTouchBegin"); Bubble(target, "onTouchEnd"); Bubble(target, "onClick"); break;
                case "enter": root.touchTarget = target; target.DispatchEvent("onRollOver"); break;
                case "exit": target.DispatchEvent("onRollOut"); root.touchTarget = null; break;
                case "down": root.touchTarget = target; Bubble(target, "onTouchBegin"); break;
                case "up": root.touchTarget = target; Bubble(target, "onTouchEnd"); break;
                // A touch landing on the controller's pad while the pointer is held on target.
                case "touch": Bubble(target, "onTouchDown"); return true;
                case "drag":
                    if (dragTo == null) return false;
                    root.touchTarget = target;
                    Bubble(target, "onTouchBegin");
                    bool moved = target.draggable && !target.DispatchEvent("onDragStart");
                    root.touchTarget = dragTo;
                    if (moved) { target.DispatchEvent("onDragMove"); dragTo.DispatchEvent("onDrop", target); target.DispatchEvent("onDragEnd"); }
                    Bubble(dragTo, "onTouchEnd");
                    break;
                default: return false;
            }
            EngineHost.Pointer(kind, target.displayObject.gameObject, dragTo?.displayObject.gameObject);
            return true;
        }

        public static bool TypeText(GObject target, string text)
        {
            if (!(target is GTextInput input)) return false;
            input.text = text;
            input.onChanged.Call();
            return true;
        }
    }
}
