// Stand-in for UnityEngine.Mesh: vertex streams, sub-meshes and bounds kept as data; nothing is uploaded or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Primitive type of a sub-mesh's index list.</summary>
    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        LineStrip = 4,
        Points = 5,
    }

    /// <summary>Geometry: vertices with their attributes, and one index list per sub-mesh.</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        private Vector3[] meshNormals = new Vector3[0];
        private Vector4[] meshTangents = new Vector4[0];
        private Color[] meshColors = new Color[0];
        private readonly Vector2[][] uvChannels = { new Vector2[0], new Vector2[0], new Vector2[0], new Vector2[0] };
        private List<SubMesh> subMeshes = new List<SubMesh> { new SubMesh(new int[0], MeshTopology.Triangles) };
        private Bounds meshBounds;

        public Mesh()
        {
            name = string.Empty;
        }

        public int vertexCount
        {
            get { return meshVertices.Length; }
        }

        /// <summary>The vertex positions (a copy). Assigning fewer vertices than the indices use is an error, as in Unity.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set
            {
                Vector3[] next = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                foreach (SubMesh sub in subMeshes)
                {
                    foreach (int index in sub.Indices)
                    {
                        if (index >= next.Length)
                        {
                            Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                            return;
                        }
                    }
                }
                meshVertices = next;
                if (subMeshes.Count == 1 && subMeshes[0].Indices.Length == 0)
                {
                    RecalculateBounds();
                }
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])meshNormals.Clone(); }
            set { meshNormals = Stream(value); }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])meshTangents.Clone(); }
            set { meshTangents = Stream(value); }
        }

        public Color[] colors
        {
            get { return (Color[])meshColors.Clone(); }
            set { meshColors = Stream(value); }
        }

        public Color32[] colors32
        {
            get
            {
                Color32[] result = new Color32[meshColors.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    Color c = meshColors[i];
                    result[i] = new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
                }
                return result;
            }
            set
            {
                Color[] next = new Color[value == null ? 0 : value.Length];
                for (int i = 0; i < next.Length; i++)
                {
                    Color32 c = value[i];
                    next[i] = new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
                }
                meshColors = Stream(next);
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])uvChannels[0].Clone(); }
            set { uvChannels[0] = Stream(value); }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])uvChannels[1].Clone(); }
            set { uvChannels[1] = Stream(value); }
        }

        public Vector2[] uv3
        {
            get { return (Vector2[])uvChannels[2].Clone(); }
            set { uvChannels[2] = Stream(value); }
        }

        public Vector2[] uv4
        {
            get { return (Vector2[])uvChannels[3].Clone(); }
            set { uvChannels[3] = Stream(value); }
        }

        /// <summary>The triangle indices of every triangle sub-mesh, one after another. Assigning makes a single sub-mesh.</summary>
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (SubMesh sub in subMeshes)
                {
                    if (sub.Topology == MeshTopology.Triangles)
                    {
                        all.AddRange(sub.Indices);
                    }
                }
                return all.ToArray();
            }
            set
            {
                if (CheckIndices(value, MeshTopology.Triangles))
                {
                    subMeshes = new List<SubMesh> { new SubMesh((int[])value.Clone(), MeshTopology.Triangles) };
                    RecalculateBounds();
                }
            }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException("subMeshCount must be >= 0");
                }
                while (subMeshes.Count > value)
                {
                    subMeshes.RemoveAt(subMeshes.Count - 1);
                }
                while (subMeshes.Count < value)
                {
                    subMeshes.Add(new SubMesh(new int[0], MeshTopology.Triangles));
                }
            }
        }

        private readonly List<string> blendShapeNames = new List<string>();

        /// <summary>Number of blend shapes (named vertex offsets; the imported models here carry none).</summary>
        public int blendShapeCount
        {
            get { return blendShapeNames.Count; }
        }

        public string GetBlendShapeName(int shapeIndex)
        {
            if (shapeIndex < 0 || shapeIndex >= blendShapeNames.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(shapeIndex));
            }
            return blendShapeNames[shapeIndex];
        }

        /// <summary>Local bounds of the vertices, as of the last RecalculateBounds (also done when indices are set).</summary>
        public Bounds bounds
        {
            get { return meshBounds; }
            set { meshBounds = value; }
        }

        private T[] Stream<T>(T[] value)
        {
            if (value == null || value.Length == 0)
            {
                return new T[0];
            }
            if (value.Length != meshVertices.Length)
            {
                Debug.LogError("Mesh." + typeof(T).Name + " stream: the array needs to be the same size as the vertices array (" + value.Length + " != " + meshVertices.Length + ").");
                return new T[0];
            }
            return (T[])value.Clone();
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        private bool CheckIndices(int[] indices, MeshTopology topology)
        {
            if (indices == null)
            {
                Debug.LogError("Mesh indices must not be null.");
                return false;
            }
            if (topology == MeshTopology.Triangles && indices.Length % 3 != 0)
            {
                Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                return false;
            }
            foreach (int index in indices)
            {
                if (index < 0 || index >= meshVertices.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + indices.Length + ", VertexCount: " + meshVertices.Length);
                    return false;
                }
            }
            return true;
        }

        private SubMesh GetSubMesh(int submesh)
        {
            if (submesh < 0 || submesh >= subMeshes.Count)
            {
                throw new IndexOutOfRangeException("Specified sub mesh is out of range. Must be greater or equal to 0 and less than subMeshCount.");
            }
            return subMeshes[submesh];
        }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds = true)
        {
            // Here an index at or past subMeshCount grows subMeshCount to submesh + 1 first. Unity
            // instead logs an out-of-bounds sub-mesh error and leaves the mesh unchanged.
            if (submesh >= subMeshes.Count)
            {
                subMeshCount = submesh + 1;
            }
            GetSubMesh(submesh);
            if (CheckIndices(indices, topology))
            {
                subMeshes[submesh] = new SubMesh((int[])indices.Clone(), topology);
                if (calculateBounds)
                {
                    RecalculateBounds();
                }
            }
        }

        public uint GetIndexCount(int submesh)
        {
            return (uint)GetSubMesh(submesh).Indices.Length;
        }

        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds = true)
        {
            SetIndices(triangles, MeshTopology.Triangles, submesh, calculateBounds);
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            vertices = inVertices.ToArray();
        }

        public void SetNormals(List<Vector3> inNormals)
        {
            normals = inNormals.ToArray();
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            uvChannels[channel] = Stream(uvs.ToArray());
        }

        /// <summary>Removes all vertex data and indices.</summary>
        public void Clear(bool keepVertexLayout = true)
        {
            meshVertices = new Vector3[0];
            meshNormals = new Vector3[0];
            meshTangents = new Vector4[0];
            meshColors = new Color[0];
            for (int i = 0; i < uvChannels.Length; i++)
            {
                uvChannels[i] = new Vector2[0];
            }
            subMeshes = new List<SubMesh> { new SubMesh(new int[0], MeshTopology.Triangles) };
            meshBounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (meshVertices.Length == 0)
            {
                meshBounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = meshVertices[0];
            Vector3 max = meshVertices[0];
            foreach (Vector3 v in meshVertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            meshBounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Area-weighted vertex normals from the triangles of every triangle sub-mesh.</summary>
        public void RecalculateNormals()
        {
            Vector3[] result = new Vector3[meshVertices.Length];
            foreach (SubMesh sub in subMeshes)
            {
                if (sub.Topology != MeshTopology.Triangles)
                {
                    continue;
                }
                int[] idx = sub.Indices;
                for (int i = 0; i + 2 < idx.Length; i += 3)
                {
                    Vector3 a = meshVertices[idx[i]];
                    Vector3 n = Vector3.Cross(meshVertices[idx[i + 1]] - a, meshVertices[idx[i + 2]] - a);
                    result[idx[i]] += n;
                    result[idx[i + 1]] += n;
                    result[idx[i + 2]] += n;
                }
            }
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = result[i].normalized;
            }
            meshNormals = result;
        }

        /// <summary>
        /// Replaces this mesh with the meshes of <paramref name="combine"/>, each moved by its transform; with
        /// <paramref name="mergeSubMeshes"/> everything lands in one sub-mesh, otherwise each source sub-mesh becomes one.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector3> norms = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<Color> cols = new List<Color>();
            List<List<int>> subs = new List<List<int>>();
            bool allNormals = true;
            bool allUvs = true;
            bool allColors = true;
            foreach (CombineInstance instance in combine)
            {
                Mesh source = instance.mesh;
                if (source == null)
                {
                    continue;
                }
                int baseVertex = verts.Count;
                foreach (Vector3 v in source.meshVertices)
                {
                    verts.Add(useMatrices ? instance.transform.MultiplyPoint3x4(v) : v);
                }
                // Only positions, normals, colors and the first UV channel are combined here.
                // Tangents and uv2 to uv4 of the sources are dropped, so the result has none of
                // them, while Unity carries them over.
                allNormals &= source.meshNormals.Length == source.meshVertices.Length;
                allUvs &= source.uvChannels[0].Length == source.meshVertices.Length;
                allColors &= source.meshColors.Length == source.meshVertices.Length;
                foreach (Vector3 n in source.meshNormals)
                {
                    norms.Add(useMatrices ? instance.transform.MultiplyVector(n).normalized : n);
                }
                uvs.AddRange(source.uvChannels[0]);
                cols.AddRange(source.meshColors);
                // With mergeSubMeshes this takes every triangle sub-mesh of the source, from 0 to
                // the last, and ignores subMeshIndex. Unity takes only the sub-mesh named by
                // subMeshIndex from each instance, merged or not. Non-triangle sub-meshes are
                // skipped here in both cases.
                int first = Math.Clamp(instance.subMeshIndex, 0, source.subMeshes.Count - 1);
                int last = mergeSubMeshes ? source.subMeshes.Count - 1 : first;
                if (mergeSubMeshes)
                {
                    first = 0;
                }
                if (subs.Count == 0 || !mergeSubMeshes)
                {
                    subs.Add(new List<int>());
                }
                for (int s = first; s <= last; s++)
                {
                    if (source.subMeshes[s].Topology != MeshTopology.Triangles)
                    {
                        continue;
                    }
                    foreach (int index in source.subMeshes[s].Indices)
                    {
                        subs[subs.Count - 1].Add(index + baseVertex);
                    }
                }
            }
            Clear();
            meshVertices = verts.ToArray();
            meshNormals = allNormals ? norms.ToArray() : new Vector3[0];
            uvChannels[0] = allUvs ? uvs.ToArray() : new Vector2[0];
            meshColors = allColors ? cols.ToArray() : new Color[0];
            subMeshes = new List<SubMesh>();
            foreach (List<int> sub in subs)
            {
                subMeshes.Add(new SubMesh(sub.ToArray(), MeshTopology.Triangles));
            }
            if (subMeshes.Count == 0)
            {
                subMeshes.Add(new SubMesh(new int[0], MeshTopology.Triangles));
            }
            RecalculateBounds();
        }

        /// <summary>A full copy of this mesh's data, for MeshFilter.mesh and Instantiate.</summary>
        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name;
            copy.meshVertices = meshVertices;
            copy.meshNormals = meshNormals;
            copy.meshTangents = meshTangents;
            copy.meshColors = meshColors;
            for (int i = 0; i < uvChannels.Length; i++)
            {
                copy.uvChannels[i] = uvChannels[i];
            }
            copy.subMeshes = new List<SubMesh>(subMeshes);
            copy.meshBounds = meshBounds;
            return copy;
        }

        /// <summary>The positions without a copy, for ray tests.</summary>
        internal Vector3[] VerticesNoCopy
        {
            get { return meshVertices; }
        }

        /// <summary>The index list of each triangle sub-mesh without a copy, for ray tests.</summary>
        internal IEnumerable<int[]> TriangleListsNoCopy()
        {
            foreach (SubMesh sub in subMeshes)
            {
                if (sub.Topology == MeshTopology.Triangles)
                {
                    yield return sub.Indices;
                }
            }
        }

        private sealed class SubMesh
        {
            public SubMesh(int[] indices, MeshTopology topology)
            {
                Indices = indices;
                Topology = topology;
            }

            public int[] Indices { get; }

            public MeshTopology Topology { get; }
        }
    }
}
