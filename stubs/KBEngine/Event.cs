// Stand-in for the KBEngine client plugin: the event hub (out-events to the game, in-events to the plugin), delivered once per frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace KBEngine
{
    public static class Event
    {
        class Pair { public object obj; public string name; public string method; }
        class Fired { public Pair pair; public object[] args; }

        static readonly List<Pair> outs = new List<Pair>();
        static readonly List<Pair> ins = new List<Pair>();
        static readonly List<Fired> firedOut = new List<Fired>();
        static readonly List<Fired> firedIn = new List<Fired>();

        static Event() { UnityEngine.EngineHost.OnFrame += () => { processInEvents(); KBEngineApp.app.process(); processOutEvents(); }; }

        /// <summary>
        /// A repeated registration adds a second pair, so the method runs twice per fire; KBEngine
        /// first removes an identical registration and refuses one whose object has no public
        /// method of that name.
        /// </summary>
        public static void registerOut(string eventname, object obj, string funcname) { outs.Add(new Pair { obj = obj, name = eventname, method = funcname }); }

        public static void registerIn(string eventname, object obj, string funcname) { ins.Add(new Pair { obj = obj, name = eventname, method = funcname }); }

        public static void deregisterOut(object obj)
        {
            outs.RemoveAll(p => p.obj == obj);
            firedOut.RemoveAll(f => f.pair.obj == obj);
        }

        public static void deregisterOut(string eventname, object obj, string funcname)
        {
            Predicate<Pair> match = p => p.obj == obj && p.name == eventname && p.method == funcname;
            outs.RemoveAll(match);
            firedOut.RemoveAll(f => match(f.pair));
        }

        public static void fireOut(string eventname, params object[] args) { Fire(outs, firedOut, eventname, args); }

        public static void fireIn(string eventname, params object[] args) { Fire(ins, firedIn, eventname, args); }

        static void Fire(List<Pair> pairs, List<Fired> queue, string eventname, object[] args)
        {
            foreach (Pair p in pairs.Where(p => p.name == eventname)) queue.Add(new Fired { pair = p, args = args });
        }

        static void Deliver(List<Pair> pairs, List<Fired> queue)
        {
            List<Fired> now = new List<Fired>(queue);
            queue.Clear();
            foreach (Fired f in now)
            {
                if (pairs.Contains(f.pair)) Invoke(f.pair.obj, f.pair.method, f.args);
            }
        }

        public static void processInEvents() { Deliver(ins, firedIn); }

        public static void processOutEvents() { Deliver(outs, firedOut); }

        internal static void Invoke(object obj, string funcname, object[] args)
        {
            MethodInfo m = obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(x => x.Name == funcname).OrderBy(x => x.GetParameters().Length == args.Length ? 0 : 1).FirstOrDefault();
            if (m == null)
            {
                UnityEngine.Debug.LogError("KBEngine: " + obj.GetType().Name + " has no method " + funcname);
                return;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] a = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                object v = i < args.Length ? args[i] : ps[i].DefaultValue;
                Type t = ps[i].ParameterType;
                // Values are converted to the parameter types and missing ones take the
                // parameter's default, whereas KBEngine passes the fired arguments unchanged.
                a[i] = v != null && !t.IsInstanceOfType(v) && v is IConvertible ? Convert.ChangeType(v, t) : v;
            }
            try
            {
                m.Invoke(obj, a);
            }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogError("KBEngine: " + obj.GetType().Name + "." + funcname + ": " + e.InnerException);
            }
        }
    }
}
