// Stand-in for DOTween (DG.Tweening): ease types and their curves (plain math).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only part of DOTween's ease types, so from InBack on the numeric values differ from
    /// DOTween's, which lists other eases before it.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InBack,
        OutBack,
        InOutBack
    }

    /// <summary>
    /// Only Fast is defined; DOTween has further rotate modes.
    /// </summary>
    public enum RotateMode
    {
        Fast
    }

    internal static class EaseMath
    {
        private const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InBack: return InBack(t, Overshoot);
                case Ease.OutBack: return 1f - InBack(1f - t, Overshoot);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? InBack(t * 2f, Overshoot * 1.525f) / 2f
                        : 1f - InBack((1f - t) * 2f, Overshoot * 1.525f) / 2f;
                default: return Out(t, 2); // Unset and OutQuad: DOTween's default ease
            }
        }

        private static float In(float t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        private static float Out(float t, int power)
        {
            return 1f - (float)Math.Pow(1f - t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f ? In(t * 2f, power) / 2f : 1f - In((1f - t) * 2f, power) / 2f;
        }

        private static float InBack(float t, float s)
        {
            return t * t * ((s + 1f) * t - s);
        }
    }
}
