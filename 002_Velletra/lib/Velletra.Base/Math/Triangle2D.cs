using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A triangle in the plane (e.g. a face's UVs).
    /// </summary>
    [Serializable]
    public struct Triangle2D : IShape2D
    {
        /// <summary>How far outside the edges (in barycentric weight) a point still counts as inside.</summary>
        const float EdgeTolerance = 1e-5f;

        public Float2 A;
        public Float2 B;
        public Float2 C;

        public Triangle2D(Float2 a, Float2 b, Float2 c)
        {
            A = a;
            B = b;
            C = c;
        }

        public Float2 BoundsMin => new Float2(MathF.Min(A.x, MathF.Min(B.x, C.x)), MathF.Min(A.y, MathF.Min(B.y, C.y)));
        public Float2 BoundsMax => new Float2(MathF.Max(A.x, MathF.Max(B.x, C.x)), MathF.Max(A.y, MathF.Max(B.y, C.y)));

        /// <summary>
        /// The barycentric weights of <paramref name="p"/> (x for A, y for B, z for C; they sum to
        /// one). A degenerate triangle gives all weight to A.
        /// </summary>
        public Float3 ToBarycentricCoordinates(Float2 p)
        {
            var v0 = B - A;
            var v1 = C - A;
            var v2 = p - A;
            var den = v0.x * v1.y - v1.x * v0.y;
            if (MathF.Abs(den) < 1e-20f)
                return new Float3(1, 0, 0);
            var wb = (v2.x * v1.y - v1.x * v2.y) / den;
            var wc = (v0.x * v2.y - v2.x * v0.y) / den;
            return new Float3(1 - wb - wc, wb, wc);
        }

        public bool ContainsPoint(Float2 p)
        {
            var v0 = B - A;
            var v1 = C - A;
            if (MathF.Abs(v0.x * v1.y - v1.x * v0.y) < 1e-20f)
                return false;
            var w = ToBarycentricCoordinates(p);
            return w.x >= -EdgeTolerance && w.y >= -EdgeTolerance && w.z >= -EdgeTolerance;
        }
    }
}
