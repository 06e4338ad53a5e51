using UnityEngine;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Tolerant comparisons of angles and floats, used to tell whether a rotation or value really changed (vectors: HelperFunctions.EqualsEpsilon).
    /// </summary>
    public static class EpsilonExtensions
    {
        /// <summary>
        /// True when every Euler angle of a and b differs by at most epsilon degrees, going the
        /// short way round (359 and 1 are 2 apart).
        /// </summary>
        public static bool AngleEpsilon(this Vector3 a, Vector3 b, float epsilon) =>
            Mathf.Abs(Mathf.DeltaAngle(a.x, b.x)) <= epsilon &&
            Mathf.Abs(Mathf.DeltaAngle(a.y, b.y)) <= epsilon &&
            Mathf.Abs(Mathf.DeltaAngle(a.z, b.z)) <= epsilon;

        /// <summary>
        /// True when the value is within epsilon of zero, allowing for float rounding drift (1e-6), so
        /// an epsilon of 0 catches the tiny leftovers of float arithmetic.
        /// </summary>
        public static bool AlmostZero(this float value, float epsilon) => Mathf.Abs(value) <= epsilon + 1e-6f;
    }
}
