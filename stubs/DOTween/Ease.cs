// Stand-in for DOTween's ease types and ease equations (DG.Tweening, DG.Tweening.Core.Easing).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Only six ease types exist in this stub; DOTween's Ease has many more, such as InOutQuad and
    /// InBack.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InCubic, OutCubic, OutElastic }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float TwoPi = (float)(Math.PI * 2);

        // Share of the change reached after time of duration (Penner's equations, as DOTween uses them).
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude = 1.70158f, float period = 0)
        {
            if (duration <= 0 || time >= duration) return 1;
            float t = time / duration;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.OutElastic:
                    if (t <= 0) return 0;
                    if (period == 0) period = duration * 0.3f;
                    float s;
                    if (overshootOrAmplitude < 1) { overshootOrAmplitude = 1; s = period / 4; }
                    else s = period / TwoPi * (float)Math.Asin(1 / overshootOrAmplitude);
                    return overshootOrAmplitude * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * duration - s) * TwoPi / period) + 1;
                default: return -t * (t - 2);   // OutQuad
            }
        }
    }
}
