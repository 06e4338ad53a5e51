using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A box given in local coordinates and placed in the world by a transform (rotation, scale,
    /// translation; shear is not supported).
    /// </summary>
    [Serializable]
    public class OrientedBox
    {
        public AxisAlignedBoundingBox LocalBox;
        public Matrix34 Transform;

        public OrientedBox(AxisAlignedBoundingBox localBox, Matrix34 transform)
        {
            LocalBox = localBox;
            Transform = transform;
        }

        /// <summary>The world-space centre and the three world-space half axes.</summary>
        void GetWorldAxes(out Float3 center, out Float3 u, out Float3 v, out Float3 w)
        {
            var half = (LocalBox.max - LocalBox.min) * 0.5f;
            center = Transform.TransformPoint(LocalBox.GetCenter());
            u = Transform.a * half.x;
            v = Transform.b * half.y;
            w = Transform.c * half.z;
        }

        /// <summary>The point of the box nearest <paramref name="p"/> (p itself when inside).</summary>
        public Float3 CalculateClosestPointTo(Float3 p)
        {
            GetWorldAxes(out var center, out var u, out var v, out var w);
            var rel = p - center;
            var result = center;
            foreach (var axis in new[] { u, v, w })
            {
                var len = axis.Magnitude();
                if (len <= 0)
                    continue;
                var dir = axis / len;
                result += dir * Interp.Clamp(Float3.Dot(rel, dir), -len, len);
            }
            return result;
        }

        /// <summary>The smallest world axis aligned box that holds this box.</summary>
        public AxisAlignedBoundingBox GetBoundingBox()
        {
            if (LocalBox.IsInverted())
                return AxisAlignedBoundingBox.Empty;
            GetWorldAxes(out var center, out var u, out var v, out var w);
            var ext = new Float3(
                MathF.Abs(u.x) + MathF.Abs(v.x) + MathF.Abs(w.x),
                MathF.Abs(u.y) + MathF.Abs(v.y) + MathF.Abs(w.y),
                MathF.Abs(u.z) + MathF.Abs(v.z) + MathF.Abs(w.z));
            return new AxisAlignedBoundingBox(center - ext, center + ext);
        }
    }
}
