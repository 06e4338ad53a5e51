// Stand-in for the Ready Player Me SDK's GLTFUtility importer: a .glb read with SharpGLTF into
// GameObjects (one per node, meshes with their materials' base colour and texture), mirrored on X
// into Unity's left-handed space.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharpGLTF.Schema2;
using UnityEngine;
using Material = UnityEngine.Material;
using Mesh = UnityEngine.Mesh;
using GltfMesh = SharpGLTF.Schema2.Mesh;

namespace ReadyPlayerMe
{
    public class GltfUtilityAvatarImporter
    {
        public GameObject destinationRoot;
        public Action<GameObject> OnCompleted;
        public Action<FailureType, string> OnFailed;

        public void Import(byte[] bytes)
        {
            ModelRoot model;
            try
            {
                model = ModelRoot.ReadGLB(new MemoryStream(bytes ?? new byte[0]));
            }
            catch (Exception e) when (e is InvalidDataException || e is SharpGLTF.Validation.DataException || e is EndOfStreamException || e is ArgumentException)
            {
                OnFailed?.Invoke(FailureType.ModelImportError, $"Avatar model of {bytes?.Length ?? 0} bytes cannot be imported: {e.Message}");
                return;
            }
            var scene = model.DefaultScene ?? model.LogicalScenes.FirstOrDefault();
            var avatar = new GameObject("Avatar");
            var materials = new Dictionary<int, Material>();
            foreach (var node in scene?.VisualChildren ?? Enumerable.Empty<Node>())
                AddNode(node, avatar.transform, materials);
            OnCompleted?.Invoke(avatar);
        }

        private static void AddNode(Node node, Transform parent, Dictionary<int, Material> materials)
        {
            var go = new GameObject(node.Name ?? "Node" + node.LogicalIndex);
            go.transform.SetParent(parent, false);
            System.Numerics.Matrix4x4.Decompose(node.LocalMatrix, out var scale, out var rotation, out var translation);
            go.transform.localPosition = new Vector3(-translation.X, translation.Y, translation.Z);
            go.transform.localRotation = new Quaternion(rotation.X, -rotation.Y, -rotation.Z, rotation.W);
            go.transform.localScale = new Vector3(scale.X, scale.Y, scale.Z);
            if (node.Mesh != null)
            {
                go.AddComponent<MeshFilter>().sharedMesh = ToMesh(node.Mesh, materials, out var meshMaterials);
                go.AddComponent<MeshRenderer>().sharedMaterials = meshMaterials;
            }
            foreach (var child in node.VisualChildren)
                AddNode(child, go.transform, materials);
        }

        /// <summary>One sub-mesh per triangle primitive; V flipped and the winding reversed with the X mirror.</summary>
        private static Mesh ToMesh(GltfMesh source, Dictionary<int, Material> materials, out Material[] meshMaterials)
        {
            var positions = new List<Vector3>();
            var normals = new List<Vector3>();
            var uvs = new List<Vector2>();
            var triangles = new List<int[]>();
            var used = new List<Material>();
            // Only triangle primitives are read, and from them only positions, normals and the
            // first UVs. Skins and morph targets are dropped, so the avatar gets plain mesh
            // renderers with no bones or blend shapes, unlike GLTFUtility, which imports both.
            foreach (var prim in source.Primitives.Where(p => p.DrawPrimitiveType == PrimitiveType.TRIANGLES))
            {
                int first = positions.Count;
                var p = prim.GetVertexAccessor("POSITION").AsVector3Array();
                positions.AddRange(p.Select(v => new Vector3(-v.X, v.Y, v.Z)));
                var n = prim.GetVertexAccessor("NORMAL")?.AsVector3Array();
                normals.AddRange(n != null ? n.Select(v => new Vector3(-v.X, v.Y, v.Z)) : p.Select(v => Vector3.zero));
                var t = prim.GetVertexAccessor("TEXCOORD_0")?.AsVector2Array();
                uvs.AddRange(t != null ? t.Select(v => new Vector2(v.X, 1f - v.Y)) : p.Select(v => Vector2.zero));
                triangles.Add(prim.GetTriangleIndices().SelectMany(tri => new[] { first + tri.A, first + tri.C, first + tri.B }).ToArray());
                used.Add(ToMaterial(prim.Material, materials));
            }
            var mesh = new Mesh { name = source.Name ?? "Mesh" + source.LogicalIndex };
            mesh.SetVertices(positions);
            mesh.SetNormals(normals);
            mesh.SetUVs(0, uvs);
            mesh.subMeshCount = triangles.Count;
            for (int i = 0; i < triangles.Count; i++)
                mesh.SetTriangles(triangles[i], i);
            mesh.RecalculateBounds();
            meshMaterials = used.ToArray();
            return mesh;
        }

        private static Material ToMaterial(SharpGLTF.Schema2.Material source, Dictionary<int, Material> materials)
        {
            int key = source?.LogicalIndex ?? -1;
            if (materials.TryGetValue(key, out var found))
                return found;
            var material = new Material(Shader.Find("Universal Render Pipeline/Lit")) { name = source?.Name ?? "Default" };
            var baseColor = source?.FindChannel("BaseColor");
            var c = baseColor?.Parameter ?? System.Numerics.Vector4.One;
            material.color = new Color(c.X, c.Y, c.Z, c.W);
            var image = baseColor?.Texture?.PrimaryImage;
            if (image != null)
            {
                var texture = new Texture2D(2, 2) { name = image.Name ?? "Image" + image.LogicalIndex };
                texture.LoadImage(image.Content.Content.ToArray());
                material.mainTexture = texture;
            }
            return materials[key] = material;
        }
    }
}
