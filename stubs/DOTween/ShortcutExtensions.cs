// Stand-in for DOTween's shortcut extensions on Transform (DOMove, DOScale, DORotate...).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tween Vector(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3> end)
        {
            Vector3 s = default, e = default;
            return new Tween(t, d, () => { s = get(); e = end(); }, k => set(s + (e - s) * k));
        }

        static Tween Rotation(Transform t, float d, Func<Quaternion> get, Action<Quaternion> set, Func<Quaternion> end)
        {
            Quaternion s = default, e = default;
            return new Tween(t, d, () => { s = get(); e = end(); }, k => set(Quaternion.Slerp(s, e, k)));
        }

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
            => Vector(t, duration, () => t.position, v => t.position = v, () => endValue);

        public static Tween DOMoveY(this Transform t, float endValue, float duration)
        {
            float s = 0;
            return new Tween(t, duration, () => s = t.position.y,
                k => { Vector3 p = t.position; p.y = s + (endValue - s) * k; t.position = p; });
        }

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => Vector(t, duration, () => t.localPosition, v => t.localPosition = v, () => endValue);

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
            => Vector(t, duration, () => t.localScale, v => t.localScale = v, () => endValue);

        public static Tween DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(Vector3.one * endValue, duration);

        public static Tween DORotate(this Transform t, Vector3 endValue, float duration)
            => Rotation(t, duration, () => t.rotation, q => t.rotation = q, () => Quaternion.Euler(endValue));

        public static Tween DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
            => Rotation(t, duration, () => t.rotation, q => t.rotation = q, () => endValue);

        public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration)
            => Rotation(t, duration, () => t.localRotation, q => t.localRotation = q, () => Quaternion.Euler(endValue));

        public static Tween DOLookAt(this Transform t, Vector3 towards, float duration)
            => Rotation(t, duration, () => t.rotation, q => t.rotation = q, () => Quaternion.LookRotation(towards - t.position));

        /// <summary>
        /// randomness is ignored in this stub: the scale follows a fixed sine wave, shrinking
        /// toward zero when fadeOut is set. DOTween instead shakes along random directions.
        /// </summary>
        public static Tween DOShakeScale(this Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            Vector3 s = default;
            return new Tween(t, duration, () => s = t.localScale, k => t.localScale = k >= 1 ? s
                : s + Vector3.one * (strength * MathF.Sin(k * duration * vibrato * 2 * MathF.PI) * (fadeOut ? 1 - k : 1)));
        }

        /// <summary>
        /// Returns nothing in this stub, whereas DOTween's DOKill and DOPause return how many
        /// tweens they affected.
        /// </summary>
        public static void DOKill(this Transform t, bool complete) => Tween.Each(t, w => w.Kill(complete));

        public static void DOPause(this Transform t) => Tween.Each(t, w => w.paused = true);
    }
}
