// Stand-in for the Unity engine: MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) => Coroutines.Start(this, (IEnumerator)EngineHost.CallRaw(this, methodName, value), methodName);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(c => c.owner == this);
    }

    public partial class YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public partial class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator routine; internal string method;
        internal object wait; internal float until; internal int frame; internal bool done;
    }

    // The coroutine scheduler run by EngineHost.Step: resumes after null or a number (next frame), WaitForSeconds,
    // WaitForEndOfFrame, another Coroutine or IEnumerator (nested), a WWW or an AsyncOperation.
    internal static partial class Coroutines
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
            else if (w is IEnumerator e) w = Start(c.owner, e, null);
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
                case Coroutine o: return o.done;
                case AsyncOperation o: return o.isDone;
                default: return Time.frameCount > c.frame;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done) continue;
                // Run ends a coroutine only when its owner is destroyed; in Unity, deactivating
                // the owner's game object also stops its coroutines.
                if (c.owner.destroyed) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            running.RemoveAll(c => c.done);
        }
    }
}
