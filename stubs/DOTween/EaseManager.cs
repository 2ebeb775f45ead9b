// Stand-in for the DOTween library's EaseManager: the ease curves (Robert Penner's equations, with
// the library's overshoot, amplitude and period), evaluated as a share of 0 to 1.
using System;

namespace DG.Tweening
{
    public static class EaseManager
    {
        const double PiOver2 = Math.PI * 0.5;
        const double TwoPi = Math.PI * 2;

        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0f) return 1f;
            double t = time, d = duration, s = overshootOrAmplitude, p = period;
            switch (easeType)
            {
                case Ease.Linear: return (float)(t / d);
                case Ease.InSine: return (float)(-Math.Cos(t / d * PiOver2) + 1);
                case Ease.OutSine: return (float)Math.Sin(t / d * PiOver2);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t / d) - 1));
                case Ease.InQuad: t /= d; return (float)(t * t);
                case Ease.OutQuad: t /= d; return (float)(-t * (t - 2));
                case Ease.InOutQuad: t /= d * 0.5; if (t < 1) return (float)(0.5 * t * t); t--; return (float)(-0.5 * (t * (t - 2) - 1));
                case Ease.InCubic: t /= d; return (float)(t * t * t);
                case Ease.OutCubic: t = t / d - 1; return (float)(t * t * t + 1);
                case Ease.InOutCubic: t /= d * 0.5; if (t < 1) return (float)(0.5 * t * t * t); t -= 2; return (float)(0.5 * (t * t * t + 2));
                case Ease.InQuart: t /= d; return (float)(t * t * t * t);
                case Ease.OutQuart: t = t / d - 1; return (float)-(t * t * t * t - 1);
                case Ease.InOutQuart: t /= d * 0.5; if (t < 1) return (float)(0.5 * t * t * t * t); t -= 2; return (float)(-0.5 * (t * t * t * t - 2));
                case Ease.InQuint: t /= d; return (float)(t * t * t * t * t);
                case Ease.OutQuint: t = t / d - 1; return (float)(t * t * t * t * t + 1);
                case Ease.InOutQuint: t /= d * 0.5; if (t < 1) return (float)(0.5 * t * t * t * t * t); t -= 2; return (float)(0.5 * (t * t * t * t * t + 2));
                case Ease.InExpo: return t == 0 ? 0f : (float)Math.Pow(2, 10 * (t / d - 1));
                case Ease.OutExpo: return t == d ? 1f : (float)(-Math.Pow(2, -10 * t / d) + 1);
                case Ease.InOutExpo:
                    if (t == 0) return 0f;
                    if (t == d) return 1f;
                    t /= d * 0.5;
                    if (t < 1) return (float)(0.5 * Math.Pow(2, 10 * (t - 1)));
                    t--;
                    return (float)(0.5 * (-Math.Pow(2, -10 * t) + 2));
                case Ease.InCirc: t /= d; return (float)-(Math.Sqrt(1 - t * t) - 1);
                case Ease.OutCirc: t = t / d - 1; return (float)Math.Sqrt(1 - t * t);
                case Ease.InOutCirc: t /= d * 0.5; if (t < 1) return (float)(-0.5 * (Math.Sqrt(1 - t * t) - 1)); t -= 2; return (float)(0.5 * (Math.Sqrt(1 - t * t) + 1));
                case Ease.InElastic: return (float)InElastic(t, d, s, p);
                case Ease.OutElastic: return (float)OutElastic(t, d, s, p);
                case Ease.InOutElastic: return (float)InOutElastic(t, d, s, p);
                case Ease.InBack: t /= d; return (float)(t * t * ((s + 1) * t - s));
                case Ease.OutBack: t = t / d - 1; return (float)(t * t * ((s + 1) * t + s) + 1);
                case Ease.InOutBack:
                    t /= d * 0.5;
                    s *= 1.525;
                    if (t < 1) return (float)(0.5 * (t * t * ((s + 1) * t - s)));
                    t -= 2;
                    return (float)(0.5 * (t * t * ((s + 1) * t + s) + 2));
                case Ease.InBounce: return (float)(1 - OutBounce(d - t, d));
                case Ease.OutBounce: return (float)OutBounce(t, d);
                case Ease.InOutBounce: return t < d * 0.5 ? (float)((1 - OutBounce(d - t * 2, d)) * 0.5) : (float)(OutBounce(t * 2 - d, d) * 0.5 + 0.5);
                case Ease.INTERNAL_Zero: return 1f;
                case Ease.Unset:
                    return Evaluate(DOTween.defaultEaseType == Ease.Unset ? Ease.OutQuad : DOTween.defaultEaseType, time, duration, overshootOrAmplitude, period);
                default:
                    // The flash eases and custom curves are not used by the game: they run as OutQuad.
                    t /= d;
                    return (float)(-t * (t - 2));
            }
        }

        static double InElastic(double t, double d, double a, double p)
        {
            if (t == 0) return 0;
            if ((t /= d) == 1) return 1;
            if (p == 0) p = d * 0.3;
            double s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / TwoPi * Math.Asin(1 / a);
            t -= 1;
            return -(a * Math.Pow(2, 10 * t) * Math.Sin((t * d - s) * TwoPi / p));
        }

        static double OutElastic(double t, double d, double a, double p)
        {
            if (t == 0) return 0;
            if ((t /= d) == 1) return 1;
            if (p == 0) p = d * 0.3;
            double s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / TwoPi * Math.Asin(1 / a);
            return a * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * TwoPi / p) + 1;
        }

        static double InOutElastic(double t, double d, double a, double p)
        {
            if (t == 0) return 0;
            if ((t /= d * 0.5) == 2) return 1;
            if (p == 0) p = d * (0.3 * 1.5);
            double s;
            if (a < 1) { a = 1; s = p / 4; }
            else s = p / TwoPi * Math.Asin(1 / a);
            if (t < 1) { t -= 1; return -0.5 * (a * Math.Pow(2, 10 * t) * Math.Sin((t * d - s) * TwoPi / p)); }
            t -= 1;
            return a * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * TwoPi / p) * 0.5 + 1;
        }

        static double OutBounce(double t, double d)
        {
            if ((t /= d) < 1 / 2.75) return 7.5625 * t * t;
            if (t < 2 / 2.75) { t -= 1.5 / 2.75; return 7.5625 * t * t + 0.75; }
            if (t < 2.5 / 2.75) { t -= 2.25 / 2.75; return 7.5625 * t * t + 0.9375; }
            t -= 2.625 / 2.75;
            return 7.5625 * t * t + 0.984375;
        }
    }
}
