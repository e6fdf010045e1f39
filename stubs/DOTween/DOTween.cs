// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine's frame loop, eased, with sequences and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started, killed, blendable;
        internal TweenCallback onComplete;
        internal Sequence sequence;

        public float Duration(bool includeLoops = true) => duration;
        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed;

        internal virtual void Begin() { }
        internal abstract bool Run(float dt);   // true once the end is reached

        // Returns -1 while running, else the part of dt left after the end (for the next tween of a sequence).
        internal float Advance(float dt)
        {
            if (killed) return 0;
            if (target is UnityEngine.Object o && o == null) { killed = true; return 0; }
            try
            {
                if (!started) { started = true; Begin(); }
                if (!Run(dt)) return -1;
            }
            catch (Exception e) { Debug.LogException(e); killed = true; return 0; }
            killed = true;
            if (onComplete != null)
                try { onComplete(); } catch (Exception e) { Debug.LogException(e); }
            return Math.Max(0, elapsed - duration);
        }
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;   // gets the eased share of the change, 1 at the end

        internal Tweener(float duration) { this.duration = duration; }
        internal override void Begin() { begin?.Invoke(); }
        internal override bool Run(float dt)
        {
            elapsed += dt;
            bool done = elapsed >= duration - 1e-5f;
            apply(done ? 1 : EaseManager.Evaluate(ease, elapsed, duration));
            return done;
        }
    }

    // Plays its appended tweens one after another; they no longer run on their own.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            t.sequence = this;
            items.Add(t);
            duration += t.duration;
            return this;
        }

        internal override bool Run(float dt)
        {
            for (; index < items.Count; index++)
            {
                dt = items[index].Advance(dt);
                if (dt < 0) return false;
            }
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            // The first tween hooks the frame loop; after an engine reset old tweens are dropped.
            if (Engine.TweenUpdate == null) { tweens.Clear(); Engine.TweenUpdate = Update; }
            tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            int n = tweens.Count;   // tweens made during this update start next frame
            for (int i = 0; i < n; i++) if (tweens[i].sequence == null) tweens[i].Advance(dt);
            tweens.RemoveAll(t => t.killed || t.sequence != null);
        }

        // Start value read at the first update; blendable tweens add each step's change to the current value.
        internal static Tweener Make<T>(DOGetter<T> get, DOSetter<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            Tweener tw = new Tweener(duration);
            T start = default(T), last = default(T);
            tw.begin = () => { start = last = get(); };
            tw.apply = e =>
            {
                T v = lerp(start, end, e);
                set(tw.blendable ? add(get(), sub(v, last)) : v);
                last = v;
            };
            return Add(tw);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b);
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b);
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b);

        // Tweens only the alpha; the colour's other channels are read fresh each step.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
            => To(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);

        public static Sequence Sequence() => Add(new Sequence());

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in tweens) if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Tweener Blendable(this Tweener t) { t.blendable = true; return t; }
    }
}
