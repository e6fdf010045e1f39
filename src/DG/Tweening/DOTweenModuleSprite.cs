using UnityEngine;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine.Rendering;

namespace DG.Tweening
{
    /// <summary>
    /// Methods that extend a SpriteRenderer and allow to directly create and control tweens from their instances.
    /// </summary>
    public static class DOTweenModuleSprite
    {
        #region Shortcuts

        /// <summary>
        /// Tweens a SpriteRenderer's color to the given value.
        /// Also stores the SpriteRenderer as the tween's target so it can be used for filtered operations.
        /// <para>Filtered operations which get automatically created this way (so you can use them to control a specific tween instance)
        /// are DOKill(property)</para>
        /// </summary>
        /// <param name="target">The target renderer</param>
        /// <param name="endValue">The end value to reach</param>
        /// <param name="duration">The duration of the tween, in seconds</param>
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(()=> target.color, x=> target.color = x, endValue, duration)
                .SetTarget(target);
        }

        /// <summary>
        /// Tweens a SpriteRenderer's alpha color to the given value.
        /// Also stores the SpriteRenderer as the tween's target so it can be used for filtered operations.
        /// <para>Filtered operations which get automatically created this way (so you can use them to control a specific tween instance)
        /// are DOKill(property)</para>
        /// </summary>
        /// <param name="target">The target renderer</param>
        /// <param name="endValue">The end value to reach</param>
        /// <param name="duration">The duration of the tween, in seconds</param>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.ToAlpha(()=> target.color, x=> target.color = x, endValue, duration)
                .SetTarget(target);
        }
        #endregion
        public static Sequence DOGradientColor(this SpriteRenderer target, Gradient gradient, float duration)
        {
            Sequence s = DOTween.Sequence();
            GradientColorKey[] colors = gradient.colorKeys;
            int len = colors.Length;
            for (int i = 0; i < len; ++i)
            {
                GradientColorKey c = colors[i];
                // A first key at time 0 is applied at once instead of being tweened.
                if (i == 0 && c.time <= 0)
                {
                    target.color = c.color;
                    continue;
                }
                // Each middle key gets the gap between key times as a share of duration. The last
                // key takes whatever time remains, so the total equals duration. Example: keys at
                // 0, 0.25 and 1 with duration 2 set the first colour at once, then run 0.5s, then
                // 1.5s.
                float colorDuration = i == len - 1
                    ? duration - s.Duration(false)
                    : duration * (i == 0
                        ? c.time
                        : c.time - colors[i - 1].time);
                s.Append(target.DOColor(c.color, colorDuration).SetEase(Ease.Linear));
            }
            return s;
        }
        public static Tweener DOBlendableColor(this SpriteRenderer target, Color endValue, float duration)
        {
            // The tween runs an offset from zero to the colour difference and adds each step's
            // change to the current colour. This lets other blendable tweens on the same renderer
            // stack. Example: from red (1,0,0,1) to blue the offset goes to (-1,0,1,0).
            endValue = endValue - target.color;
            Color to = new Color(0, 0, 0, 0);
            return DOTween.To(()=> to, x=> { Color diff = x - to; to = x; target.color += diff; }, endValue, duration)
                .Blendable().SetTarget(target);
        }
	}
}
