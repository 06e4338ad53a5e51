using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A three component float vector (positions, directions, scales, Euler angles).
    /// </summary>
    [Serializable]
    public struct Float3 : IEquatable<Float3>
    {
        public float x;
        public float y;
        public float z;

        public Float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>Builds a vector from double components, narrowed to float.</summary>
        public Float3(double x, double y, double z) : this((float)x, (float)y, (float)z)
        {
        }

        public float X { get => x; set => x = value; }
        public float Y { get => y; set => y = value; }
        public float Z { get => z; set => z = value; }

        /// <summary>The vector as a direction (w 0).</summary>
        public Float4 XYZ0 => new Float4(x, y, z, 0f);

        /// <summary>The vector as a point (w 1).</summary>
        public Float4 XYZ1 => new Float4(x, y, z, 1f);

        public static Float3 Origin => new Float3(0, 0, 0);
        public static Float3 Ones => new Float3(1, 1, 1);
        public static Float3 XAxis => new Float3(1, 0, 0);
        public static Float3 YAxis => new Float3(0, 1, 0);
        public static Float3 ZAxis => new Float3(0, 0, 1);

        /// <summary>The vector that leads from <paramref name="from"/> to <paramref name="to"/>.</summary>
        public static Float3 FromTo(Float3 from, Float3 to) => to - from;

        public static float Dot(Float3 a, Float3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Float3 Cross(Float3 a, Float3 b) =>
            new Float3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static float Distance(Float3 a, Float3 b) => (b - a).Magnitude();

        /// <summary>
        /// The azimuth of <paramref name="v"/> in the horizontal (x, z) plane, in radians from the
        /// x axis towards the z axis; the y component is ignored.
        /// </summary>
        public static float CalculateTheta(Float3 v) => MathF.Atan2(v.z, v.x);

        public float Magnitude() => MathF.Sqrt(x * x + y * y + z * z);

        public float SqrMagnitude() => x * x + y * y + z * z;

        /// <summary>This vector scaled to length one; the zero vector stays zero.</summary>
        public Float3 Normalize()
        {
            var m = Magnitude();
            return m > 0 ? new Float3(x / m, y / m, z / m) : Origin;
        }

        /// <summary>This vector scaled to length one, or <paramref name="fallback"/> when it has no length.</summary>
        public Float3 SafeNormalize(Float3 fallback)
        {
            var m = Magnitude();
            return m > 1e-12f ? new Float3(x / m, y / m, z / m) : fallback;
        }

        /// <summary>
        /// This vector rotated by <paramref name="radians"/> about <paramref name="axis"/>
        /// (right-handed, Rodrigues' formula).
        /// </summary>
        public Float3 Rotate(Float3 axis, float radians)
        {
            var k = axis.Normalize();
            var cos = MathF.Cos(radians);
            var sin = MathF.Sin(radians);
            return this * cos + Cross(k, this) * sin + k * (Dot(k, this) * (1 - cos));
        }

        public static Float3 operator +(Float3 a, Float3 b) => new Float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Float3 operator -(Float3 a, Float3 b) => new Float3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Float3 operator -(Float3 a) => new Float3(-a.x, -a.y, -a.z);
        public static Float3 operator *(Float3 a, float s) => new Float3(a.x * s, a.y * s, a.z * s);
        public static Float3 operator *(float s, Float3 a) => new Float3(a.x * s, a.y * s, a.z * s);
        public static Float3 operator /(Float3 a, float s) => new Float3(a.x / s, a.y / s, a.z / s);
        public static bool operator ==(Float3 a, Float3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Float3 a, Float3 b) => !(a == b);

        public bool Equals(Float3 other) => this == other;
        public override bool Equals(object obj) => obj is Float3 o && this == o;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x}, {y}, {z})";
    }
}
