using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// Scalar comparison and clamping helpers.
    /// </summary>
    public static class Helpers
    {
        /// <summary>The tolerance <see cref="Matches(float, float)"/> uses.</summary>
        public const float DefaultEpsilon = 1e-5f;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        /// <summary>True when a and b differ by no more than <paramref name="epsilon"/>.</summary>
        public static bool EqualsEpsilon(float a, float b, float epsilon) => MathF.Abs(a - b) <= epsilon;

        public static bool EqualsEpsilon(double a, double b, double epsilon) => System.Math.Abs(a - b) <= epsilon;

        /// <summary>True when a and b are equal within <paramref name="epsilon"/> (default <see cref="DefaultEpsilon"/>).</summary>
        public static bool Matches(float a, float b, float epsilon = DefaultEpsilon) => EqualsEpsilon(a, b, epsilon);

        public static bool Matches(double a, double b, double epsilon = DefaultEpsilon) => EqualsEpsilon(a, b, epsilon);

        public static bool Matches(Float3 a, Float3 b, float epsilon = DefaultEpsilon) =>
            EqualsEpsilon(a.x, b.x, epsilon) && EqualsEpsilon(a.y, b.y, epsilon) && EqualsEpsilon(a.z, b.z, epsilon);
    }
}
