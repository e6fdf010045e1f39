// Stand-in for DOTween's shortcut extensions (DG.Tweening, DG.Tweening.Plugins.Options) on Transform and Camera.
using System;
using UnityEngine;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Options
{
    public struct QuaternionOptions
    {
        public RotateMode rotateMode;
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);

        /// <summary>
        /// The snapping argument is ignored here, and also in DOMoveY and DOLocalMoveX; in DOTween,
        /// true snaps the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetTarget(target);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration).SetTarget(target);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration).SetTarget(target);

        // Kills the tweens made on this target, without completing them; returns how many.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
            => DOTween.To(() => target.fieldOfView, x => target.fieldOfView = x, endValue, duration).SetTarget(target);

        // Tweens eulerAngles: Fast turns each angle the short way, FastBeyond360 the whole difference.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            QuaternionOptions options = new QuaternionOptions { rotateMode = mode };
            Vector3 start = Vector3.zero, change = Vector3.zero;
            Tweener tw = new Tweener(duration);
            tw.begin = () =>
            {
                start = target.eulerAngles;
                change = endValue - start;
                if (options.rotateMode == RotateMode.Fast) change = new Vector3(Short(change.x), Short(change.y), Short(change.z));
            };
            tw.apply = e => target.eulerAngles = start + change * e;
            return DOTween.Add(tw).SetTarget(target);
        }
        static float Short(float a) { a %= 360; return a > 180 ? a - 360 : a < -180 ? a + 360 : a; }

        // As DOTween's punch: strokes along punch, shrinking, back and forth (elasticity), ending at the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            elasticity = Mathf.Clamp01(elasticity);
            float strength = punch.magnitude;
            int n = Math.Max(2, (int)(vibrato * duration));
            float len = strength, decay = strength / n, sum = 0;
            float[] times = new float[n];
            Vector3[] tos = new Vector3[n];
            for (int i = 0; i < n; i++) { times[i] = duration * (i + 1) / n; sum += times[i]; }
            for (int i = 0; i < n; i++)
            {
                times[i] *= duration / sum;
                float s = i % 2 != 0 ? strength * elasticity : strength;
                Vector3 v = len > s ? punch * (s / len) : punch;
                tos[i] = i == n - 1 ? Vector3.zero : i % 2 != 0 ? -v : v;
                strength -= decay;
            }
            Vector3 start = Vector3.zero;
            Tweener tw = new Tweener(duration);
            tw.begin = () => start = target.localScale;
            tw.apply = e =>
            {
                float time = tw.elapsed, acc = 0;
                if (time >= tw.duration - 1e-5f) { target.localScale = start; return; }
                int i = 0;
                while (i < n - 1 && time > acc + times[i]) acc += times[i++];
                Vector3 from = i == 0 ? Vector3.zero : tos[i - 1];
                target.localScale = start + from + (tos[i] - from) * EaseManager.Evaluate(tw.ease, time - acc, times[i]);
            };
            return DOTween.Add(tw).SetTarget(target);
        }
    }
}
