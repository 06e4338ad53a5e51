using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// Angle unit conversions; also usable as extension methods on float.
    /// </summary>
    public static class Angle
    {
        /// <summary>Radians per degree.</summary>
        public const float Deg2Rad = MathF.PI / 180f;

        /// <summary>Degrees per radian.</summary>
        public const float Rad2Deg = 180f / MathF.PI;

        public static float DegreesToRadians(this float degrees) => degrees * Deg2Rad;

        public static float RadiansToDegrees(this float radians) => radians * Rad2Deg;
    }
}
