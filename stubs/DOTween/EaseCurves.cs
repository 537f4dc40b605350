// Stand-in for DOTween's ease equations: maps a linear fraction of a tween's duration (0..1) to
// the eased fraction of its change; Back and Elastic overshoot outside 0..1 as they should.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        /// <summary>
        /// The overshoot is fixed here for InBack and OutBack, whereas DOTween lets SetEase(ease,
        /// overshoot) change it; 1.70158 is DOTween's default.
        /// </summary>
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * t) - 1.0) / 2.0);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutQuart:
                    {
                        float u = 1f - t;
                        return 1f - u * u * u * u;
                    }
                case Ease.InOutExpo:
                    if (t <= 0f)
                    {
                        return 0f;
                    }
                    if (t >= 1f)
                    {
                        return 1f;
                    }
                    return t < 0.5f
                        ? (float)(Math.Pow(2.0, 20.0 * t - 10.0) / 2.0)
                        : (float)((2.0 - Math.Pow(2.0, -20.0 * t + 10.0)) / 2.0);
                case Ease.OutElastic:
                    if (t <= 0f)
                    {
                        return 0f;
                    }
                    if (t >= 1f)
                    {
                        return 1f;
                    }
                    return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((10.0 * t - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
                case Ease.InBack:
                    return (BackOvershoot + 1f) * t * t * t - BackOvershoot * t * t;
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return 1f + (BackOvershoot + 1f) * u * u * u + BackOvershoot * u * u;
                    }
                default:
                    return t;
            }
        }
    }
}
