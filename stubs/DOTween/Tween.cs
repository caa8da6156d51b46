// Stand-in for DOTween: a tween that moves its target's value over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases exist in this stub; DOTween defines many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutExpo }

    public class Tween
    {
        static readonly List<Tween> active = new List<Tween>();
        static Tween() { EngineHost.OnFrame += Update; }

        Transform target;
        float duration, elapsed;
        Ease ease = Ease.OutQuad;
        Action start;
        Action<float> apply;
        Action onComplete;
        bool started;
        internal bool paused;

        internal Tween(Transform target, float duration, Action start, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.start = start; this.apply = apply;
            active.Add(this);
        }

        public Tween OnComplete(Action action) { onComplete = action; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                default: return t * (2 - t);
            }
        }

        void Goto(float t)
        {
            if (!started) { started = true; start(); }
            apply(Eased(t));
        }

        void Complete()
        {
            active.Remove(this);
            Goto(1);
            onComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (complete) Complete(); else active.Remove(this);
        }

        internal static void Each(Transform target, Action<Tween> action)
        {
            foreach (var t in active.ToArray()) if (t.target == target) action(t);
        }

        static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (!active.Contains(t) || t.paused) continue;
                if (t.target == null) { active.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                if (t.duration <= 0 || t.elapsed >= t.duration) t.Complete();
                else t.Goto(t.elapsed / t.duration);
            }
        }
    }
}
