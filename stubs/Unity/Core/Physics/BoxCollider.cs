// Stand-in for UnityEngine.BoxCollider (Unity engine): a box in the object's local space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Unity gives empty bounds for a disabled collider or one on an inactive object, but this
        /// stub always builds the box from the transform, center and size, whatever the enabled or
        /// active state.
        /// </summary>
        public override Bounds bounds { get { return WorldBoundsOfLocalBox(center, size); } }

        protected internal override bool IntersectRay(Ray worldRay, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Matrix4x4 toWorld = transform.localToWorldMatrix;
            Vector3 localOrigin = toLocal.MultiplyPoint3x4(worldRay.origin);
            Vector3 localDir = toLocal.MultiplyVector(worldRay.direction);
            Bounds box = new Bounds(center, size);
            if (localDir.sqrMagnitude < 1E-20f || box.Contains(localOrigin)) return false;
            if (!box.IntersectRay(new Ray(localOrigin, localDir), out float localDistance) || localDistance < 0f) return false;
            Vector3 localPoint = localOrigin + localDir.normalized * localDistance;
            Vector3 worldPoint = toWorld.MultiplyPoint3x4(localPoint);
            float distance = Vector3.Distance(worldRay.origin, worldPoint);
            if (distance > maxDistance) return false;
            Vector3 rel = localPoint - center;
            Vector3 half = size * 0.5f;
            Vector3 localNormal = Vector3.zero;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float gap = Mathf.Abs(Mathf.Abs(rel[i]) - Mathf.Abs(half[i]));
                if (gap < best)
                {
                    best = gap;
                    localNormal = Vector3.zero;
                    localNormal[i] = rel[i] >= 0f ? 1f : -1f;
                }
            }
            Vector3 worldNormal = toLocal.transpose.MultiplyVector(localNormal).normalized;
            hit = new RaycastHit(this, worldPoint, worldNormal, distance);
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Bounds box = new Bounds(center, size);
            return transform.TransformPoint(box.ClosestPoint(local));
        }
    }
}
