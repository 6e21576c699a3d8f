// Stand-in for the DOTween library (DG.Tweening): tweens, sequences, eases and the per-frame loop.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween offers many more eases than the five defined in this stub.
    /// </summary>
    public enum Ease { OutQuad, InBack, OutBack, InOutBack, OutElastic }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f, period;
        internal bool active = true, started, owned;
        internal TweenCallback onUpdate, onComplete;
        internal TaskCompletionSource done;
        readonly Func<Action<float>> _setup;
        Action<float> _apply;

        /// <summary>setup runs on the first step (reading start values) and returns what applies an eased 0..1.</summary>
        internal Tween(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            _setup = setup;
            TweenLoop.tweens.Add(this);
        }

        /// <summary>Uses up to dt of the time left; true once the tween has ended.</summary>
        internal virtual bool Advance(ref float dt)
        {
            if (!active)
                return true;
            if (target is UnityEngine.Object o && o == null)
            {
                End();
                return true;
            }
            if (!started)
            {
                started = true;
                _apply = _setup?.Invoke();
            }
            float use = Math.Min(dt, duration - elapsed);
            elapsed += use;
            dt -= use;
            if (duration - elapsed < 1e-5f)
                elapsed = duration;
            _apply?.Invoke(Evaluate(duration > 0 ? elapsed / duration : 1));
            return Stepped(elapsed >= duration);
        }

        internal bool Stepped(bool finished)
        {
            if (!active)
                return true;
            onUpdate?.Invoke();
            if (!finished)
                return false;
            onComplete?.Invoke();
            End();
            return true;
        }

        internal virtual void End()
        {
            active = false;
            done?.TrySetResult();
        }

        float Evaluate(float u)
        {
            if (u <= 0) return 0;
            if (u >= 1) return 1;
            float s = overshoot;
            switch (ease)
            {
                case Ease.InBack:
                    return u * u * ((s + 1) * u - s);
                case Ease.OutBack:
                    u -= 1;
                    return u * u * ((s + 1) * u + s) + 1;
                case Ease.InOutBack:
                    s *= 1.525f;
                    u *= 2;
                    if (u < 1)
                        return 0.5f * u * u * ((s + 1) * u - s);
                    u -= 2;
                    return 0.5f * (u * u * ((s + 1) * u + s) + 2);
                case Ease.OutElastic:
                    float a = MathF.Max(s, 1), p = period > 0 ? period : 0.3f, shift = p / (2 * MathF.PI) * MathF.Asin(1 / a);
                    return a * MathF.Pow(2, -10 * u) * MathF.Sin((u - shift) * 2 * MathF.PI / p) + 1;
                default:
                    return 1 - (1 - u) * (1 - u);
            }
        }
    }

    /// <summary>
    /// This stub's Sequence can only append tweens and intervals in order; DOTween's Sequence can
    /// also join, insert and prepend.
    /// </summary>
    public class Sequence : Tween
    {
        readonly List<Tween> _items = new List<Tween>();
        int _index;

        internal Sequence() : base(null, 0, null) { }

        public Sequence Append(Tween t)
        {
            t.owned = true;
            _items.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval) => Append(new Tween(null, interval, null));

        internal override bool Advance(ref float dt)
        {
            while (active && _index < _items.Count && _items[_index].Advance(ref dt))
                _index++;
            return Stepped(_index == _items.Count);
        }

        internal override void End()
        {
            base.End();
            foreach (var t in _items)
                if (t.active)
                    t.End();
        }
    }

    /// <summary>Steps every live tween once a frame; tweens in a sequence are stepped by it.</summary>
    internal static class TweenLoop
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Clear() => tweens.Clear();

        internal static void Step(float dt)
        {
            // Callbacks may create tweens: they start on the next step.
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.owned)
                    continue;
                float d = dt;
                try
                {
                    t.Advance(ref d);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.End();
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Kill(Func<object, bool> match, bool complete)
        {
            foreach (var t in tweens.ToArray())
                if (t.target != null && match(t.target))
                    t.Kill(complete);
        }
    }
}
