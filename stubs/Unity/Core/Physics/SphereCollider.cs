// Stand-in for UnityEngine.SphereCollider (Unity engine): a sphere scaled by the largest axis of the object's scale.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * (WorldRadius * 2f)); } }

        protected internal override bool IntersectRay(Ray worldRay, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (!PhysicsMath.RaySphere(worldRay, WorldCenter, WorldRadius, out float t) || t > maxDistance) return false;
            Vector3 p = worldRay.GetPoint(t);
            hit = new RaycastHit(this, p, (p - WorldCenter).normalized, t);
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 d = position - WorldCenter;
            return d.magnitude <= WorldRadius ? position : WorldCenter + d.normalized * WorldRadius;
        }
    }
}
