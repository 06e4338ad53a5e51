/*
 * Converts values between Unity's vector, quaternion, colour, bounds and matrix types and the
 * Velletra.Base.Math equivalents. Every conversion copies fields and keeps no state. Narrowing
 * overloads drop the last component, and widening ones take it from a parameter. The colour
 * methods rescale between 0..255 bytes and 0..1 floats. Matrices move only their 3x4 affine part.
 */
using UnityEngine;
using Velletra.Base.Math;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Conversions between Unity's types and Velletra.Base.Math, callable statically (also through
    /// <c>using static</c>) or as extension methods.
    /// </summary>
    public static class TypeConverters
    {
        public static Vector3 ToVec3(this Float3 v) => new Vector3(v.x, v.y, v.z);

        /// <summary>
        /// The w component is dropped, so (1, 2, 3, 9) becomes (1, 2, 3).
        /// </summary>
        public static Vector3 ToVec3(this Float4 v) => new Vector3(v.x, v.y, v.z);

        public static Vector2 ToVec2(this Float2 v) => new Vector2(v.x, v.y);

        public static Vector4 ToVec4(this Float4 v) => new Vector4(v.x, v.y, v.z, v.w);

        public static Float3 ToFloat3(this Vector3 v) => new Float3(v.x, v.y, v.z);

        /// <summary>
        /// Drops w the same way, the reverse of ToFloat4(Vector3).
        /// </summary>
        public static Float3 ToFloat3(this Vector4 v) => new Float3(v.x, v.y, v.z);

        public static Float2 ToFloat2(this Vector2 v) => new Float2(v.x, v.y);

        /// <summary>
        /// The default w of 0 treats the vector as a direction. Pass 1 to carry a point through a
        /// homogeneous transform.
        /// </summary>
        public static Float4 ToFloat4(this Vector3 v, float w = 0f) => new Float4(v.x, v.y, v.z, w);

        public static Float4 ToFloat4(this Vector4 v) => new Float4(v.x, v.y, v.z, v.w);

        public static Float4 ToFloat4(this Float3 v, float w = 0f) => new Float4(v.x, v.y, v.z, w);

        public static Float4 ToFloat4(this Quaternion q) => new Float4(q.x, q.y, q.z, q.w);

        public static Quaternion ToQuaternion(this Float4 v) => new Quaternion(v.x, v.y, v.z, v.w);

        public static Color ToColor(this Color4F c) => new Color(c.r, c.g, c.b, c.a);

        /// <summary>
        /// Each byte channel is divided by 255, so 255 becomes 1.0 and 128 becomes about 0.502.
        /// </summary>
        public static Color ToColor(this Color4 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        public static Color4F ToColor4F(this Color c) => new Color4F(c.r, c.g, c.b, c.a);

        /// <summary>
        /// Chains through Color4F, so the float-to-byte mapping is whatever Color4F.ToColor4 does.
        /// </summary>
        public static Color4 ToColor4(this Color c) => c.ToColor4F().ToColor4();

        /// <summary>Hue, saturation and value, each 0..1 (as Unity's Color.RGBToHSV).</summary>
        public static Float3 ToHSV(Color c)
        {
            // Value is the largest channel and saturation is the spread (max - min) relative to
            // it.
            float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
            float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
            float delta = max - min;
            float h = 0f;
            // A grey has delta 0 and keeps hue 0, which also avoids dividing by zero.
            if (delta > 0f)
            {
                // When channels tie for the maximum, red wins over green and green over blue. For
                // (1, 0.5, 0): delta 1, h = 0.5, then 0.5 / 6 ≈ 0.083.
                if (max == c.r)
                    h = (c.g - c.b) / delta;
                else if (max == c.g)
                    h = 2f + (c.b - c.r) / delta;
                else
                    h = 4f + (c.r - c.g) / delta;
                // The sector value 0..6 is scaled to 0..1.
                h /= 6f;
                // A red-dominant colour with blue above green gives a negative hue. For example
                // (1, 0, 0.5) gives -0.5 / 6, which wraps to about 0.917.
                if (h < 0f)
                    h += 1f;
            }
            // Black (max 0) reports saturation 0 instead of dividing by zero.
            return new Float3(h, max > 0f ? delta / max : 0f, max);
        }

        public static Float3 ToHSV(Color4F c) => ToHSV(ToColor(c));

        public static AxisAlignedBoundingBox ToAABB(this Bounds b) => new AxisAlignedBoundingBox(b.min.ToFloat3(), b.max.ToFloat3());

        public static Bounds ToBounds(this AxisAlignedBoundingBox b)
        {
            var min = ToVec3(b.min);
            var max = ToVec3(b.max);
            // Bounds takes a centre and a full size. min (0,0,0) and max (2,4,6) give centre
            // (1,2,3) and size (2,4,6).
            return new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>The affine part of a Unity matrix (columns: x, y, z axes and translation).</summary>
        public static Matrix34 ToMatrix34(this Matrix4x4 m) =>
            new Matrix34(new Float3(m.m00, m.m10, m.m20), new Float3(m.m01, m.m11, m.m21), new Float3(m.m02, m.m12, m.m22), new Float3(m.m03, m.m13, m.m23));

        public static Matrix4x4 ToMatrix4x4(this Matrix34 m)
        {
            // Starting from identity leaves the bottom row at (0, 0, 0, 1).
            var r = Matrix4x4.identity;
            r.m00 = m.a.x; r.m10 = m.a.y; r.m20 = m.a.z;
            r.m01 = m.b.x; r.m11 = m.b.y; r.m21 = m.b.z;
            r.m02 = m.c.x; r.m12 = m.c.y; r.m22 = m.c.z;
            r.m03 = m.d.x; r.m13 = m.d.y; r.m23 = m.d.z;
            return r;
        }
    }
}
