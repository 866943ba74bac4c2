// Stand-in for DOTween (DG.Tweening), not the library itself: linear tweens on transforms, run on
// scaled time by the host's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, LocalAxisAdd }

    public class Tweener
    {
        internal static readonly List<Tweener> all = new List<Tweener>();
        readonly Transform target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        internal bool paused, done;
        TweenCallback onComplete;

        internal Tweener(Transform target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            all.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Sets the end value and calls OnComplete when the time is up; drops a tween whose target is gone.
        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tweener t in all.ToArray())
            {
                if (t.done || t.paused) continue;
                if (t.target == null) { t.Kill(); continue; }
                t.elapsed += deltaTime;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                EngineLoop.Run(() => { t.apply(k); return true; });
                if (k < 1) continue;
                t.Kill();
                if (t.onComplete != null) EngineLoop.Run(() => { t.onComplete(); return true; });
            }
        }
    }

    // As in the library, Kill and Pause do nothing on a null tween.
    public static class TweenExtensions
    {
        public static void Kill(this Tweener t)
        {
            if (t == null) return;
            t.done = true;
            Tweener.all.Remove(t);
        }

        public static void Pause(this Tweener t)
        {
            if (t != null) t.paused = true;
        }

        public static bool IsPlaying(this Tweener t) => !t.done && !t.paused;
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = t.position;
            return new Tweener(t, duration, k => t.position = start + (endValue - start) * k);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            float start = t.position.x;
            return new Tweener(t, duration, k => t.position = new Vector3(start + (endValue - start) * k, t.position.y, t.position.z));
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            float start = t.localPosition.x;
            return new Tweener(t, duration, k => t.localPosition = new Vector3(start + (endValue - start) * k, t.localPosition.y, t.localPosition.z));
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            float start = t.localScale.y;
            return new Tweener(t, duration, k => t.localScale = new Vector3(t.localScale.x, start + (endValue - start) * k, t.localScale.z));
        }

        // LocalAxisAdd adds the angles over the time; otherwise the angles are reached.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = t.localRotation.eulerAngles;
            Vector3 change = mode == RotateMode.LocalAxisAdd ? endValue : endValue - start;
            return new Tweener(t, duration, k =>
            {
                Vector3 e = start + change * k;
                t.localRotation = Quaternion.Euler(e.x, e.y, e.z);
            });
        }

        // Random offsets within the strength, taken off again at the end.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 last = Vector3.zero;
            return new Tweener(t, duration, k =>
            {
                Vector3 offset = k >= 1 ? Vector3.zero : new Vector3(Offset(strength), Offset(strength), 0);
                t.position = t.position - last + offset;
                last = offset;
            });
        }

        public static Tweener DOShakeRotation(this Transform t, float duration, float strength, int vibrato = 10)
        {
            float last = 0;
            return new Tweener(t, duration, k =>
            {
                float offset = k >= 1 ? 0 : Offset(strength);
                Vector3 e = t.localRotation.eulerAngles;
                t.localRotation = Quaternion.Euler(e.x, e.y, e.z - last + offset);
                last = offset;
            });
        }

        static float Offset(float strength) => (float)(random.NextDouble() * 2 - 1) * strength;
    }
}
