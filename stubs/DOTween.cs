// Stand-in for DOTween, the game's tween plug-in: linear tweens of a Vector3 or a Color in scaled
// time, stepped by the engine stand-in's frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T x);
    public delegate void TweenCallback();

    public class Tween
    {
        internal static List<Tween> running = new List<Tween>();
        internal float delay, elapsed, duration;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool killed;

        internal static void StepAll(float dt) {
            foreach (Tween t in running.ToArray()) {
                if (t.killed) running.Remove(t);
                else if (t.delay > 0) t.delay -= dt;
                else {
                    t.elapsed += dt;
                    // Progress is applied linearly here, whereas DOTween eases by default with
                    // OutQuad, so values partway through a tween differ from the real plug-in.
                    t.apply(Math.Min(1, t.elapsed / t.duration));
                    if (t.elapsed < t.duration) continue;
                    running.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class DOTween
    {
        // The start value is read when the tween begins, after its delay.
        static Tween Run<T>(DOGetter<T> getter, DOSetter<T> setter, Func<T, float, T> lerp, float duration) {
            bool begun = false;
            T from = default(T);
            var tween = new Tween { duration = duration };
            tween.apply = k => {
                if (!begun) from = getter();
                begun = true;
                setter(lerp(from, k));
            };
            Tween.running.Add(tween);
            return tween;
        }

        public static Tween To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
            return Run(getter, setter, (a, k) => a + (endValue - a) * k, duration);
        }

        public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
            return Run(getter, setter, (a, k) => new Color(a.r + (endValue.r - a.r) * k, a.g + (endValue.g - a.g) * k, a.b + (endValue.b - a.b) * k, a.a + (endValue.a - a.a) * k), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tween SetDelay(this Tween t, float delay) { t.delay = delay; return t; }
        public static Tween OnComplete(this Tween t, TweenCallback action) { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // Safe on a tween that was never made.
        public static void Kill(this Tween t) {
            if (t != null) t.killed = true;
        }
    }
}
