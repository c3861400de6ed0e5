// Stand-in for DOTween (DG.Tweening): Ease and the curves of the eases src/ uses.
using System;

namespace DG.Tweening
{
    /// OutQuad is the default for tweens, Linear for sequences.
    public enum Ease { Linear, OutQuad, OutBounce, OutElastic, InOutElastic }

    static class Easing
    {
        const float TwoPi = (float)(2 * Math.PI);

        /// Maps elapsed fraction t (0..1) to progress; elastic curves overshoot between the ends.
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.OutQuad: return t * (2 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.OutElastic:
                    // decays from the first overshoot with a period of 0.3
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * TwoPi / 0.3)) + 1;
                case Ease.InOutElastic:
                    // grows into the middle then decays, period 0.45 over the whole
                    double s = Math.Sin((2 * t - 1.1125) * TwoPi / 0.45);
                    return t < 0.5f ? (float)(-0.5 * Math.Pow(2, 20 * t - 10) * s)
                                    : (float)(0.5 * Math.Pow(2, 10 - 20 * t) * s + 1);
                default: return t;
            }
        }

        // four falling parabolas, each bounce a quarter as high as the one before
        static float Bounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1 / d) return k * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d; return k * t * t + 0.984375f;
        }
    }
}
