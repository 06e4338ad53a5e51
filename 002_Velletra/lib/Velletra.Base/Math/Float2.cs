using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A two component float vector (points and directions on boards, UVs, pen coordinates).
    /// </summary>
    [Serializable]
    public struct Float2 : IEquatable<Float2>
    {
        public float x;
        public float y;

        public Float2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float X { get => x; set => x = value; }
        public float Y { get => y; set => y = value; }

        public static Float2 Origin => new Float2(0, 0);
        public static Float2 Ones => new Float2(1, 1);
        public static Float2 XAxis => new Float2(1, 0);
        public static Float2 YAxis => new Float2(0, 1);

        /// <summary>The vector that leads from <paramref name="from"/> to <paramref name="to"/>.</summary>
        public static Float2 FromTo(Float2 from, Float2 to) => to - from;

        public static float Dot(Float2 a, Float2 b) => a.x * b.x + a.y * b.y;

        public static float Distance(Float2 a, Float2 b) => (b - a).Magnitude();

        /// <summary>The unit vector at <paramref name="radians"/> counter-clockwise from the x axis.</summary>
        public static Float2 FromAngle(float radians) => new Float2(MathF.Cos(radians), MathF.Sin(radians));

        public float Magnitude() => MathF.Sqrt(x * x + y * y);

        /// <summary>This vector scaled to length one; the zero vector stays zero.</summary>
        public Float2 Normalize()
        {
            var m = Magnitude();
            return m > 0 ? new Float2(x / m, y / m) : Origin;
        }

        /// <summary>This vector scaled to length one, or <paramref name="fallback"/> when it has no length.</summary>
        public Float2 SafeNormalize(Float2 fallback)
        {
            var m = Magnitude();
            return m > 1e-12f ? new Float2(x / m, y / m) : fallback;
        }

        /// <summary>Turned a quarter turn counter-clockwise.</summary>
        public Float2 Rotate90() => new Float2(-y, x);

        /// <summary>Turned a half turn (negated).</summary>
        public Float2 Rotate180() => new Float2(-x, -y);

        /// <summary>The angle in radians from the x axis, in (-π, π].</summary>
        public float GetAngle() => MathF.Atan2(y, x);

        public static Float2 operator +(Float2 a, Float2 b) => new Float2(a.x + b.x, a.y + b.y);
        public static Float2 operator -(Float2 a, Float2 b) => new Float2(a.x - b.x, a.y - b.y);
        public static Float2 operator *(Float2 a, Float2 b) => new Float2(a.x * b.x, a.y * b.y);
        public static Float2 operator *(Float2 a, float s) => new Float2(a.x * s, a.y * s);
        public static Float2 operator /(Float2 a, float s) => new Float2(a.x / s, a.y / s);
        public static bool operator ==(Float2 a, Float2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Float2 a, Float2 b) => !(a == b);

        public bool Equals(Float2 other) => this == other;
        public override bool Equals(object obj) => obj is Float2 o && this == o;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x}, {y})";
    }
}
