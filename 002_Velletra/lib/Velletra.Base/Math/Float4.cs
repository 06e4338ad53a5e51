using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A four component float vector (shader vectors, UV rectangles as tiling xy and offset zw).
    /// </summary>
    [Serializable]
    public struct Float4 : IEquatable<Float4>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Float4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>Narrows each component to float (editors keep their fields as doubles).</summary>
        public Float4(double x, double y, double z, double w)
            : this((float)x, (float)y, (float)z, (float)w)
        {
        }

        public float X { get => x; set => x = value; }
        public float Y { get => y; set => y = value; }
        public float Z { get => z; set => z = value; }
        public float W { get => w; set => w = value; }

        /// <summary>The first three components.</summary>
        public Float3 XYZ => new Float3(x, y, z);
        public static Float4 Ones => new Float4(1, 1, 1, 1);

        /// <summary>The identity UV rectangle: tiling (1, 1), offset (0, 0).</summary>
        public static Float4 BasicRect => new Float4(1, 1, 0, 0);

        public static Float4 operator +(Float4 a, Float4 b) => new Float4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        public static bool operator ==(Float4 a, Float4 b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
        public static bool operator !=(Float4 a, Float4 b) => !(a == b);

        public bool Equals(Float4 other) => this == other;
        public override bool Equals(object obj) => obj is Float4 o && this == o;
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => $"({x}, {y}, {z}, {w})";
    }
}
