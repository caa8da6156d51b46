// Stand-in for the Unity engine: MonoBehaviour, coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) => Coroutines.Start(this, (IEnumerator)EngineHost.CallRaw(this, methodName, value), methodName);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(c => c.owner == this);

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => Invokes.list.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Invokes.list.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Invokes.list.Any(i => i.owner == this);
        public bool IsInvoking(string methodName) => Invokes.list.Any(i => i.owner == this && i.method == methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public partial class YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed partial class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; } }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed partial class WaitUntil : CustomYieldInstruction { readonly Func<bool> f; public WaitUntil(Func<bool> f) { this.f = f; } public override bool keepWaiting => !f(); }
    public sealed partial class WaitWhile : CustomYieldInstruction { readonly Func<bool> f; public WaitWhile(Func<bool> f) { this.f = f; } public override bool keepWaiting => f(); }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator routine; internal string method;
        internal object wait; internal float until; internal int frame; internal bool done;
    }

    // The coroutine scheduler run by EngineHost.Step.
    public static partial class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            Advance(c);
            if (!c.done) running.Add(c);
            return c;
        }

        public static void Stop(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.Where(which).ToList()) { c.done = true; running.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { Done(c); return; }
            }
            catch (Exception e) { Debug.LogException(e); Done(c); return; }
            object w = c.routine.Current;
            c.frame = Time.frameCount;
            if (w is WaitForSeconds s) c.until = Time.time + s.seconds;
            else if (w is WaitForSecondsRealtime r) c.until = Time.realtimeSinceStartup + r.seconds;
            else if (w is IEnumerator e && !(w is CustomYieldInstruction)) w = Start(c.owner, e, null);
            c.wait = w;
        }

        // A coroutine waiting on one that just ended resumes in the same frame.
        static void Done(Coroutine c)
        {
            c.done = true;
            foreach (Coroutine p in running.ToList()) if (p.wait == c && !p.done && !p.owner.destroyed) Advance(p);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= c.until;
                case Coroutine o: return o.done;
                case AsyncOperation o: return o.isDone;
                case CustomYieldInstruction o: return !o.keepWaiting;
                case WWW o: return o.isDone && Time.frameCount > c.frame;
                default: return Time.frameCount > c.frame;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            running.RemoveAll(c => c.done);
        }
    }

    // Invoke / InvokeRepeating timers run by EngineHost.Step.
    public static partial class Invokes
    {
        public class Item { public MonoBehaviour owner; public string method; public float due, repeat; }
        public static readonly List<Item> list = new List<Item>();
        public static void Add(MonoBehaviour m, string method, float time, float repeat) => list.Add(new Item { owner = m, method = method, due = Time.time + time, repeat = repeat });
        internal static void Run()
        {
            foreach (Item i in list.ToList())
            {
                if (!list.Contains(i)) continue;
                if (i.owner.destroyed) { list.Remove(i); continue; }
                if (Time.time < i.due) continue;
                if (i.repeat >= 0) i.due += Math.Max(i.repeat, 0.0001f); else list.Remove(i);
                EngineHost.Call(i.owner, i.method, null);
            }
        }
    }
}
