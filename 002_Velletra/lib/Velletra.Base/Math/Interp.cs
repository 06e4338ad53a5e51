using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// Interpolation and clamping helpers (often pulled in with <c>using static</c>).
    /// </summary>
    public static class Interp
    {
        /// <summary>a at t = 0, b at t = 1; t is not clamped.</summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Float3 Lerp(Float3 a, Float3 b, float t) => a + (b - a) * t;

        public static Color4F Lerp(Color4F a, Color4F b, float t) =>
            new Color4F(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));

        /// <summary>
        /// Where <paramref name="value"/> lies between <paramref name="a"/> (0) and
        /// <paramref name="b"/> (1), not clamped; 0 when a equals b.
        /// </summary>
        public static float InvLerp(float value, float a, float b) => a == b ? 0f : (value - a) / (b - a);

        public static T Clamp<T>(T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }

        /// <summary>
        /// Cubic Hermite interpolation from p0 (t = 0) to p1 (t = 1) with tangents m0 and m1.
        /// </summary>
        public static Float2 HermiteLerp(Float2 p0, Float2 p1, Float2 m0, Float2 m1, float t)
        {
            var t2 = t * t;
            var t3 = t2 * t;
            return p0 * (2 * t3 - 3 * t2 + 1) + m0 * (t3 - 2 * t2 + t) + p1 * (-2 * t3 + 3 * t2) + m1 * (t3 - t2);
        }

        /// <summary>
        /// Moves the angle <paramref name="current"/> (degrees) towards <paramref name="target"/>
        /// the short way round, by at most <paramref name="maxDelta"/> degrees. The result lies
        /// within 180 degrees of <paramref name="current"/> (it is not wrapped to [0, 360)).
        /// </summary>
        public static float MovetoDegreesClosest(float current, float target, float maxDelta)
        {
            var diff = (target - current) % 360f;
            if (diff > 180f)
                diff -= 360f;
            else if (diff < -180f)
                diff += 360f;
            if (MathF.Abs(diff) <= maxDelta)
                return current + diff;
            return current + MathF.Sign(diff) * maxDelta;
        }
    }
}
