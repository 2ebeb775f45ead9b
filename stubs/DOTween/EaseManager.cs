// Stand-in for the DOTween library's EaseManager: the ease curves the game uses (Robert Penner's
// equations, with the library's overshoot), evaluated as a share of 0 to 1.
using System;

namespace DG.Tweening
{
    public static class EaseManager
    {
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0f) return 1f;
            double t = time, d = duration, s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.Linear: return (float)(t / d);
                case Ease.InOutQuad: t /= d * 0.5; if (t < 1) return (float)(0.5 * t * t); t--; return (float)(-0.5 * (t * (t - 2) - 1));
                case Ease.OutCubic: t = t / d - 1; return (float)(t * t * t + 1);
                case Ease.OutQuint: t = t / d - 1; return (float)(t * t * t * t * t + 1);
                case Ease.OutCirc: t = t / d - 1; return (float)Math.Sqrt(1 - t * t);
                case Ease.InBack: t /= d; return (float)(t * t * ((s + 1) * t - s));
                case Ease.OutBack: t = t / d - 1; return (float)(t * t * ((s + 1) * t + s) + 1);
                case Ease.InOutBack:
                    t /= d * 0.5;
                    s *= 1.525;
                    if (t < 1) return (float)(0.5 * (t * t * ((s + 1) * t - s)));
                    t -= 2;
                    return (float)(0.5 * (t * t * ((s + 1) * t + s) + 2));
                case Ease.Unset:
                    return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, time, duration, overshootOrAmplitude, period);
                default:
                    // OutQuad; the other eases are not used by the game and run as OutQuad too.
                    t /= d;
                    return (float)(-t * (t - 2));
            }
        }
    }
}
