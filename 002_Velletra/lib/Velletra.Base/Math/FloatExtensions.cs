namespace Velletra.Base.Math
{
    /// <summary>
    /// Float comparisons that treat values within <see cref="Epsilon"/> as equal, so rounding
    /// noise (e.g. 0.99999994 against 1) does not flip a comparison.
    /// </summary>
    public static class FloatExtensions
    {
        public const float Epsilon = 1e-5f;

        /// <summary>True when <paramref name="a"/> is below <paramref name="b"/> by more than the tolerance.</summary>
        public static bool LessThan(this float a, float b, float epsilon = Epsilon) => a < b - epsilon;

        /// <summary>True when <paramref name="a"/> is above <paramref name="b"/> by more than the tolerance.</summary>
        public static bool GreaterThan(this float a, float b, float epsilon = Epsilon) => a > b + epsilon;

        /// <summary><paramref name="value"/> limited to the range min..max.</summary>
        public static float Clamp(this float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
