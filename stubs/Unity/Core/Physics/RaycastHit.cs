// Stand-in for UnityEngine.RaycastHit (Unity engine): where a ray met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Vector3 barycentricCoordinate { get; set; }

        public int triangleIndex { get; internal set; }

        public Vector2 textureCoord { get; internal set; }

        public Collider collider { get { return m_Collider; } }

        /// <summary>A hit on a collider (for collider ray tests, e.g. MeshCollider in the rendering part).</summary>
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
            barycentricCoordinate = Vector3.zero;
            triangleIndex = -1;
            textureCoord = Vector2.zero;
        }
    }
}
