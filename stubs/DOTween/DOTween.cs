// Stand-in for the DOTween library (DG.Tweening): DOTween.To, shortcut tweens and tween settings.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e);

        public static Tween To(Func<double> getter, Action<double> setter, double endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e);

        public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, Vector3.LerpUnclamped);

        public static Tween To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, Color.LerpUnclamped);

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Unlike DOTween, whose Kill also matches ids, takes a complete flag and returns the
        /// number of tweens killed, this stub matches only tween targets, never completes and
        /// returns nothing.
        /// </summary>
        public static void Kill(object target) => TweenLoop.Kill(o => ReferenceEquals(o, target), false);

        internal static Tween Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) =>
            new Tween(target, duration, () =>
            {
                T a = get();
                return e => set(e == 1 ? end : lerp(a, end, e));
            });
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tween DOFade(this CanvasGroup g, float endValue, float duration) =>
            DOTween.Make(g, () => g.alpha, v => g.alpha = v, endValue, duration, (a, b, e) => a + (b - a) * e);

        /// <summary>Swings vibrato times toward punch (elasticity scales the swings back), fading to the start scale.</summary>
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            new Tween(t, duration, () =>
            {
                Vector3 s = t.localScale;
                return e =>
                {
                    float u = Math.Clamp(e, 0f, 1f), w = MathF.Sin(u * MathF.PI * vibrato);
                    t.localScale = u >= 1 ? s : s + punch * ((w < 0 ? w * elasticity : w) * (1 - u));
                };
            });

        /// <summary>A random offset within strength on every step, back to the start scale at the end.</summary>
        public static Tween DOShakeScale(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut) =>
            new Tween(t, duration, () =>
            {
                Vector3 s = t.localScale;
                return e =>
                {
                    // This stub ignores vibrato and randomness and picks a new random offset on
                    // every frame, unlike DOTween, which uses them for the shake frequency and the
                    // randomness of its direction.
                    float u = Math.Clamp(e, 0f, 1f), k = u >= 1 ? 0 : fadeOut ? 1 - u : 1;
                    t.localScale = k == 0 ? s : s + new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f),
                        strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * k;
                };
            });

        /// <summary>Kills the tweens whose target is this component, its game object or its transform.</summary>
        public static void DOKill(this Component c, bool complete = false)
        {
            // Unlike DOTween, whose DOKill kills only tweens whose target is this component and
            // returns a count, this stub also kills tweens that target its game object or its
            // transform, and returns nothing.
            object go = c.gameObject, tr = c.transform;
            TweenLoop.Kill(o => ReferenceEquals(o, c) || ReferenceEquals(o, go) || ReferenceEquals(o, tr), complete);
        }
    }

    /// <summary>Tween settings; static, so Kill, IsActive and AsyncWaitForCompletion accept a null tween.</summary>
    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t.SetEase(ease, 1.70158f, 0);

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween => t.SetEase(ease, overshoot, 0);

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.overshoot = amplitude;
            t.period = period;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>complete: jumps to the end value and fires OnComplete first.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            if (complete)
            {
                float d = float.PositiveInfinity;
                t.Advance(ref d);
            }
            t.End();
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        /// <summary>Completes when the tween completes or is killed.</summary>
        public static Task AsyncWaitForCompletion(this Tween t) =>
            t == null || !t.active ? Task.CompletedTask : (t.done ??= new TaskCompletionSource()).Task;
    }
}
