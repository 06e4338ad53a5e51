// Stand-in for UnityEngine.CapsuleCollider (Unity engine): a capsule along the X, Y or Z axis of the object.
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction { get; set; } = 1;

        /// <summary>The world segment between the cap centres and the world radius.</summary>
        internal void WorldShape(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            int d = Mathf.Clamp(direction, 0, 2);
            float axisScale = Math.Abs(s[d]);
            float radialScale = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (i != d) radialScale = Math.Max(radialScale, Math.Abs(s[i]));
            }
            r = radius * radialScale;
            float half = Math.Max(0f, height * axisScale * 0.5f - r);
            Vector3 axis = Vector3.zero;
            axis[d] = 1f;
            Vector3 worldAxis = transform.TransformDirection(axis).normalized;
            Vector3 c = transform.TransformPoint(center);
            a = c - worldAxis * half;
            b = c + worldAxis * half;
        }

        /// <summary>
        /// This stub computes the box around both cap spheres even when the collider is disabled or
        /// its object is inactive, where Unity would give empty bounds.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                WorldShape(out Vector3 a, out Vector3 b, out float r);
                Bounds bounds = new Bounds(a, Vector3.one * (2f * r));
                bounds.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
                return bounds;
            }
        }

        protected internal override bool IntersectRay(Ray worldRay, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            WorldShape(out Vector3 a, out Vector3 b, out float r);
            if (!PhysicsMath.RayCapsule(worldRay, a, b, r, out float t) || t > maxDistance) return false;
            Vector3 p = worldRay.GetPoint(t);
            Vector3 onAxis = PhysicsMath.ClosestOnSegment(a, b, p);
            hit = new RaycastHit(this, p, (p - onAxis).normalized, t);
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            WorldShape(out Vector3 a, out Vector3 b, out float r);
            Vector3 onAxis = PhysicsMath.ClosestOnSegment(a, b, position);
            Vector3 d = position - onAxis;
            return d.magnitude <= r ? position : onAxis + d.normalized * r;
        }
    }
}
