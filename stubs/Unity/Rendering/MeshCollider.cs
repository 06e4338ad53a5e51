// Stand-in for UnityEngine.MeshCollider: a collider shaped by a mesh. Rays are tested against the mesh triangles
// (front faces only, as Unity's queries do by default).
namespace UnityEngine
{
    /// <summary>A collider made of the triangles of sharedMesh, in the object's local space.</summary>
    public class MeshCollider : Collider
    {
        private Mesh mesh;

        public Mesh sharedMesh
        {
            get { return mesh; }
            // Only the reference is kept here, so later edits to the mesh's data show up in ray
            // tests at once. Unity works on a cooked copy and needs sharedMesh to be assigned
            // again before it sees them.
            set { mesh = value; }
        }

        public override Bounds bounds
        {
            get
            {
                if (mesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = mesh.bounds;
                return WorldBoundsOfLocalBox(local.center, local.size);
            }
        }

        /// <summary>Adds the object's mesh (from its MeshFilter) when the collider is added without one, as Unity does.</summary>
        private void Awake()
        {
            if (mesh == null)
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter != null)
                {
                    mesh = filter.sharedMesh;
                }
            }
        }

        protected internal override bool IntersectRay(Ray worldRay, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (mesh == null)
            {
                return false;
            }
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Matrix4x4 toWorld = transform.localToWorldMatrix;
            Vector3 origin = toLocal.MultiplyPoint3x4(worldRay.origin);
            Vector3 direction = toLocal.MultiplyVector(worldRay.direction);
            if (direction.sqrMagnitude < 1E-20f)
            {
                return false;
            }
            Vector3[] vertices = mesh.VerticesNoCopy;
            float bestT = float.MaxValue;
            int bestTriangle = -1;
            float bestU = 0f;
            float bestV = 0f;
            int triangleBase = 0;
            int[] bestList = null;
            int bestOffset = 0;
            foreach (int[] indices in mesh.TriangleListsNoCopy())
            {
                for (int i = 0; i + 2 < indices.Length; i += 3)
                {
                    float t;
                    float u;
                    float v;
                    if (RayTriangle(origin, direction, vertices[indices[i]], vertices[indices[i + 1]], vertices[indices[i + 2]], out t, out u, out v) && t < bestT)
                    {
                        bestT = t;
                        bestU = u;
                        bestV = v;
                        bestTriangle = triangleBase + i / 3;
                        bestList = indices;
                        bestOffset = i;
                    }
                }
                triangleBase += indices.Length / 3;
            }
            if (bestList == null)
            {
                return false;
            }
            Vector3 a = vertices[bestList[bestOffset]];
            Vector3 b = vertices[bestList[bestOffset + 1]];
            Vector3 c = vertices[bestList[bestOffset + 2]];
            Vector3 worldPoint = toWorld.MultiplyPoint3x4(origin + direction * bestT);
            float distance = Vector3.Distance(worldRay.origin, worldPoint);
            if (distance > maxDistance)
            {
                return false;
            }
            Vector3 localNormal = Vector3.Cross(b - a, c - a);
            Vector3 worldNormal = toLocal.transpose.MultiplyVector(localNormal).normalized;
            hit = new RaycastHit(this, worldPoint, worldNormal, distance);
            hit.triangleIndex = bestTriangle;
            hit.barycentricCoordinate = new Vector3(1f - bestU - bestV, bestU, bestV);
            Vector2[] uv = mesh.uv;
            if (uv.Length == vertices.Length)
            {
                hit.textureCoord = uv[bestList[bestOffset]] * (1f - bestU - bestV) + uv[bestList[bestOffset + 1]] * bestU + uv[bestList[bestOffset + 2]] * bestV;
            }
            return true;
        }

        /// <summary>Möller-Trumbore: the hit of a ray with the front face of a triangle (clockwise seen from the front).</summary>
        private static bool RayTriangle(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, Vector3 c, out float t, out float u, out float v)
        {
            t = 0f;
            u = 0f;
            v = 0f;
            Vector3 edge1 = b - a;
            Vector3 edge2 = c - a;
            if (Vector3.Dot(Vector3.Cross(edge1, edge2), direction) >= 0f)
            {
                return false;
            }
            Vector3 p = Vector3.Cross(direction, edge2);
            float det = Vector3.Dot(edge1, p);
            if (Mathf.Abs(det) < 1E-12f)
            {
                return false;
            }
            float inv = 1f / det;
            Vector3 s = origin - a;
            u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f)
            {
                return false;
            }
            Vector3 q = Vector3.Cross(s, edge1);
            v = Vector3.Dot(direction, q) * inv;
            if (v < 0f || u + v > 1f)
            {
                return false;
            }
            t = Vector3.Dot(edge2, q) * inv;
            return t >= 0f;
        }
    }
}
