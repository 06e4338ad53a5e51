using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// An axis aligned box from <see cref="min"/> to <see cref="max"/>. A box whose min exceeds
    /// its max on some axis is inverted (empty); <see cref="Empty"/> is the start for growing a box.
    /// </summary>
    [Serializable]
    public class AxisAlignedBoundingBox : IEquatable<AxisAlignedBoundingBox>
    {
        public Float3 min;
        public Float3 max;

        public AxisAlignedBoundingBox(Float3 min, Float3 max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>The inverted box that holds nothing; growing it by a point gives that point.</summary>
        public static AxisAlignedBoundingBox Empty =>
            new AxisAlignedBoundingBox(
                new Float3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity),
                new Float3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity));

        /// <summary>The box centred on <paramref name="center"/> reaching <paramref name="halfExtents"/> out on each axis.</summary>
        public static AxisAlignedBoundingBox FromCenterAndRadius(Float3 center, Float3 halfExtents) =>
            new AxisAlignedBoundingBox(center - halfExtents, center + halfExtents);

        public Float3 GetCenter() => (min + max) * 0.5f;

        /// <summary>Half the diagonal: the distance from the centre to each corner.</summary>
        public float GetCenterToCornerDistance() => (max - min).Magnitude() * 0.5f;

        /// <summary>
        /// Half the box's extent along <paramref name="axis"/> (a unit vector): for an axis of the box
        /// this is half its size on that axis.
        /// </summary>
        public float CalculateAxialRadius(Float3 axis)
        {
            var half = (max - min) * 0.5f;
            return MathF.Abs(axis.x) * half.x + MathF.Abs(axis.y) * half.y + MathF.Abs(axis.z) * half.z;
        }

        /// <summary>True when min exceeds max on any axis (the box is empty or unset).</summary>
        public bool IsInverted() => min.x > max.x || min.y > max.y || min.z > max.z;

        /// <summary>The point of the box nearest <paramref name="p"/> (p itself when inside).</summary>
        public Float3 CalculateClosestPointTo(Float3 p) =>
            new Float3(Interp.Clamp(p.x, min.x, max.x), Interp.Clamp(p.y, min.y, max.y), Interp.Clamp(p.z, min.z, max.z));

        /// <summary>
        /// Intersects the ray with the box's surface. From outside, gives the entry point; from
        /// inside, the exit point. <paramref name="dist"/> is in units of the ray direction's length.
        /// False when the ray misses or the box lies behind it.
        /// </summary>
        public bool CalcRayIntersection(Ray ray, ref float dist, ref Float3 hit)
        {
            if (IsInverted())
                return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? ray.Start.x : axis == 1 ? ray.Start.y : ray.Start.z;
                float d = axis == 0 ? ray.Direction.x : axis == 1 ? ray.Direction.y : ray.Direction.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (d == 0)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2)
                {
                    var tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tmin = MathF.Max(tmin, t1);
                tmax = MathF.Min(tmax, t2);
                if (tmin > tmax)
                    return false;
            }
            if (tmax < 0)
                return false;
            dist = tmin >= 0 ? tmin : tmax;
            hit = ray.GetPoint(dist);
            return true;
        }

        public bool Equals(AxisAlignedBoundingBox other) => other is object && min == other.min && max == other.max;
        public override bool Equals(object obj) => obj is AxisAlignedBoundingBox o && Equals(o);
        /// <summary>Equal boxes compare equal; null equals only null.</summary>
        public static bool operator ==(AxisAlignedBoundingBox a, AxisAlignedBoundingBox b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(AxisAlignedBoundingBox a, AxisAlignedBoundingBox b) => !(a == b);
        public override int GetHashCode() => HashCode.Combine(min, max);
        public override string ToString() => $"AABB({min} - {max})";
    }
}
