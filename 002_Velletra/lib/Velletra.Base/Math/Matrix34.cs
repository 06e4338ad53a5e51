using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// An affine 3D transform stored as four columns: <see cref="a"/>, <see cref="b"/> and
    /// <see cref="c"/> are the images of the x, y and z axes, <see cref="d"/> the translation.
    /// </summary>
    [Serializable]
    public struct Matrix34 : IEquatable<Matrix34>
    {
        public Float3 a;
        public Float3 b;
        public Float3 c;
        public Float3 d;

        public Matrix34(Float3 a, Float3 b, Float3 c, Float3 d)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
        }

        public static Matrix34 Identity => new Matrix34(Float3.XAxis, Float3.YAxis, Float3.ZAxis, Float3.Origin);

        public static Matrix34 Translation(Float3 t) => new Matrix34(Float3.XAxis, Float3.YAxis, Float3.ZAxis, t);

        public static Matrix34 RotationX(float radians)
        {
            float cs = MathF.Cos(radians), sn = MathF.Sin(radians);
            return new Matrix34(Float3.XAxis, new Float3(0, cs, sn), new Float3(0, -sn, cs), Float3.Origin);
        }

        public static Matrix34 RotationY(float radians)
        {
            float cs = MathF.Cos(radians), sn = MathF.Sin(radians);
            return new Matrix34(new Float3(cs, 0, -sn), Float3.YAxis, new Float3(sn, 0, cs), Float3.Origin);
        }

        public static Matrix34 RotationZ(float radians)
        {
            float cs = MathF.Cos(radians), sn = MathF.Sin(radians);
            return new Matrix34(new Float3(cs, sn, 0), new Float3(-sn, cs, 0), Float3.ZAxis, Float3.Origin);
        }

        /// <summary>
        /// The rotation by the Euler angles (radians) about x, y and z, combined in
        /// <paramref name="order"/> (see <see cref="RotationOrderEnum"/>).
        /// </summary>
        public static Matrix34 Rotation(RotationOrderEnum order, float x, float y, float z)
        {
            Matrix34 rx = RotationX(x), ry = RotationY(y), rz = RotationZ(z);
            switch (order)
            {
                case RotationOrderEnum.XYZ: return rx * ry * rz;
                case RotationOrderEnum.XZY: return rx * rz * ry;
                case RotationOrderEnum.YXZ: return ry * rx * rz;
                case RotationOrderEnum.YZX: return ry * rz * rx;
                case RotationOrderEnum.ZXY: return rz * rx * ry;
                default: return rz * ry * rx;
            }
        }

        public Float3 TransformPoint(Float3 p) => a * p.x + b * p.y + c * p.z + d;

        public Float3 TransformDirection(Float3 v) => a * v.x + b * v.y + c * v.z;

        public float Determinant() => Float3.Dot(a, Float3.Cross(b, c));

        /// <summary>The inverse transform; throws for a singular matrix.</summary>
        public Matrix34 Inverse()
        {
            var det = Determinant();
            if (MathF.Abs(det) < 1e-20f)
                throw new InvalidOperationException("Matrix34 is singular");
            // Rows of the inverse 3x3 are the cross products of the columns over the determinant.
            var r0 = Float3.Cross(b, c) / det;
            var r1 = Float3.Cross(c, a) / det;
            var r2 = Float3.Cross(a, b) / det;
            var ia = new Float3(r0.x, r1.x, r2.x);
            var ib = new Float3(r0.y, r1.y, r2.y);
            var ic = new Float3(r0.z, r1.z, r2.z);
            var inv = new Matrix34(ia, ib, ic, Float3.Origin);
            inv.d = -inv.TransformDirection(d);
            return inv;
        }

        /// <summary>The transform that applies <paramref name="n"/> first, then <paramref name="m"/>.</summary>
        public static Matrix34 operator *(Matrix34 m, Matrix34 n) =>
            new Matrix34(m.TransformDirection(n.a), m.TransformDirection(n.b), m.TransformDirection(n.c), m.TransformPoint(n.d));

        public bool Equals(Matrix34 other) => a == other.a && b == other.b && c == other.c && d == other.d;
        public override bool Equals(object obj) => obj is Matrix34 o && Equals(o);
        public override int GetHashCode() => HashCode.Combine(a, b, c, d);
        public override string ToString() => $"[{a} {b} {c} {d}]";
    }
}
