using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A triangle in space (e.g. a mesh face).
    /// </summary>
    [Serializable]
    public struct Triangle
    {
        public Float3 A;
        public Float3 B;
        public Float3 C;

        public Triangle(Float3 a, Float3 b, Float3 c)
        {
            A = a;
            B = b;
            C = c;
        }

        /// <summary>(B - A) × (C - A): not normalized; its length is twice the area, its sign follows the winding.</summary>
        public Float3 ComputeNormal() => Float3.Cross(B - A, C - A);

        /// <summary>The point with the barycentric weights (x for A, y for B, z for C).</summary>
        public Float3 FromBarycentricCoordinates(Float3 weights) => A * weights.x + B * weights.y + C * weights.z;
    }
}
