/*
 * Builds Unity objects for a .holo document in a fixed order on the main thread. Textures come
 * first, then the materials that reference them, then meshes, each kept by component id. The node
 * tree is then walked: object and transform nodes become child GameObjects, objects get a mesh
 * renderer with their materials, and any other component goes to the overridable
 * AddBehaviourAsync. Every built object is registered by id in the root's accessor and tagged
 * objects by tag, and these lookups are rebaked at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Velletra.EngineConnector.Content
{
    /// <summary>
    /// Builds the GameObjects of a .holo document on Unity's main thread: transform and object
    /// nodes become GameObjects, geometries meshes, materials materials with their shader values,
    /// textures textures. The root carries a <see cref="HoloComponentAccessor"/> (the Unity object
    /// of each component id, the objects of each tag) and a <see cref="MetaDataComponent"/>.
    /// Behaviour components (grabbable, audio, camera, ...) go to <see cref="AddBehaviourAsync"/>.
    /// </summary>
    public class HoloSceneBuilder
    {
        /// <summary>
        /// Used when a material's shader is not found and for renderer slots that have no material.
        /// </summary>
        public const string FallbackShader = "Universal Render Pipeline/Lit";

        protected readonly GameObject parent;
        /// <summary>
        /// Filled before any node is built, so that nodes find their assets by id.
        /// </summary>
        readonly Dictionary<HoloComponentIdentifier, Mesh> meshes = new Dictionary<HoloComponentIdentifier, Mesh>();
        readonly Dictionary<HoloComponentIdentifier, Material> materials = new Dictionary<HoloComponentIdentifier, Material>();
        readonly Dictionary<HoloComponentIdentifier, Texture> textures = new Dictionary<HoloComponentIdentifier, Texture>();
        /// <summary>
        /// Set by Build; Register and NewChild rely on it, so they work only once building has
        /// begun.
        /// </summary>
        HoloComponentAccessor accessor;

        public HoloSceneBuilder(GameObject parent)
        {
            this.parent = parent;
        }

        /// <summary>Builds the document under the parent on the main thread and returns its root object.</summary>
        public Task<GameObject> BuildAsync(HoloRoot holo, IUnityScheduler sched, IProcessFeedback pf = null)
        {
            return sched.ExecInMainThreadTask(() => Build(holo, sched, pf));
        }

        async Task<GameObject> Build(HoloRoot holo, IUnityScheduler sched, IProcessFeedback pf)
        {
            // Only the first root metadata component is used; without one the root is named
            // "Holo".
            var meta = holo.AllOf<RootMetadataHoloStreamComponent>().FirstOrDefault();
            var rootGo = new GameObject(meta?.ObjectName ?? "Holo");
            if (parent != null)
                rootGo.transform.SetParent(parent.transform, false);
            // A right-handed document is mirrored on X into Unity's left-handed space.
            if (meta != null && !meta.LeftHanded)
                rootGo.transform.localScale = new Vector3(-1f, 1f, 1f);
            accessor = rootGo.AddComponent<HoloComponentAccessor>();
            accessor.TmpHoloRoot = holo;
            var metaComp = rootGo.AddComponent<MetaDataComponent>();
            if (meta != null)
                metaComp.MetaData.AddRange(meta.Metadata.Select(m => new MetadataHoloStreamComponent.MetadataEntry(m.Key, m.Value)));

            // Textures are built before materials, since BuildMaterial looks them up.
            foreach (var tex in holo.AllOf<TextureAssetHoloStreamComponent>())
                Register(tex.ComponentId, textures[tex.ComponentId] = BuildTexture(tex));
            foreach (var gma in holo.AllOf<GenericMaterialAssetHoloStreamComponent>())
                Register(gma.ComponentId, materials[gma.ComponentId] = BuildMaterial(gma));
            foreach (var geo in holo.AllOf<GeometryAssetHoloStreamComponent>())
                Register(geo.ComponentId, meshes[geo.ComponentId] = BuildMesh(geo));
            foreach (var geo in holo.AllOf<ProceduralGeometryAssetHoloStreamComponent>())
                Register(geo.ComponentId, meshes[geo.ComponentId] = BuildProceduralMesh(geo));

            int done = 0, total = holo.NodesById.Count;
            foreach (var node in holo.Roots)
            {
                await BuildNode(node, rootGo, sched);
                // Progress counts finished root nodes: 2 of 4 gives 0.5.
                pf?.Progress?.UpdateCurrentStep((float)++done / System.Math.Max(1, holo.Roots.Count));
            }
            // The lookups are rebuilt once, after every object and tag has been added.
            accessor.IdComponents.RebakeDictionaries();
            accessor.TaggedComponents.RebakeDictionaries();
            return rootGo;
        }

        async Task BuildNode(HoloNode node, GameObject owner, IUnityScheduler sched)
        {
            GameObject go = null;
            // Asset components make no object of their own; the default case attaches the
            // behaviour to the owner.
            switch (node.Component)
            {
                case ObjectHoloStreamComponent ob:
                    go = NewChild(owner, ob.Name, ob.ComponentId, ob.OffsetTransform, ob.DefaultActive, ob.Tags);
                    BuildRenderer(go, ob);
                    break;
                case TransformNodeHoloStreamComponent tn:
                    go = NewChild(owner, tn.Name, tn.ComponentId, tn.Transform, tn.DefaultActive, tn.Tags);
                    break;
                case RootMetadataHoloStreamComponent _:
                case GeometryAssetHoloStreamComponent _:
                case ProceduralGeometryAssetHoloStreamComponent _:
                case GenericMaterialAssetHoloStreamComponent _:
                case TextureAssetHoloStreamComponent _:
                    break;
                default:
                    var made = await AddBehaviourAsync(owner, node.Component, sched);
                    if (made != null)
                        Register(node.Component.ComponentId, made);
                    break;
            }
            // Children go under the node's own object or, when it made none, under the owner.
            foreach (var child in node.Children)
                await BuildNode(child, go ?? owner, sched);
        }

        GameObject NewChild(GameObject owner, string name, HoloComponentIdentifier id, Matrix34 local, bool active, List<string> tags)
        {
            // An unnamed node is called "Node" plus its id.
            var go = new GameObject(string.IsNullOrEmpty(name) ? "Node" + id : name);
            go.transform.SetParent(owner.transform, false);
            ApplyLocalTransform(go.transform, local);
            go.SetActive(active);
            Register(id, go);
            // Null tags count as no tags.
            foreach (var tag in tags ?? new List<string>())
                accessor.TaggedComponents.Add(tag, go);
            return go;
        }

        void BuildRenderer(GameObject go, ObjectHoloStreamComponent ob)
        {
            // An object whose geometry was not built gets no renderer.
            if (!meshes.TryGetValue(ob.Geometry, out var mesh))
                return;
            var mf = go.AddComponent<MeshFilter>();
            mf.sharedMesh = mesh;
            var mr = go.AddComponent<MeshRenderer>();
            var mats = new Material[System.Math.Max(1, mesh.subMeshCount)];
            for (int i = 0; i < mats.Length; i++)
            {
                // Slots past the end of the material list reuse its last entry: 3 submeshes with
                // materials [m0, m1] give [m0, m1, m1]. Unknown or missing ids get a new default
                // material for each slot.
                var id = ob.Materials != null && ob.Materials.Count > 0 ? ob.Materials[System.Math.Min(i, ob.Materials.Count - 1)] : default;
                mats[i] = materials.TryGetValue(id, out var m) ? m : DefaultMaterial();
            }
            mr.sharedMaterials = mats;
            OnMeshBuilt(mf);
        }

        /// <summary>Adds the engine side of a behaviour component to its owner; returns what it made.</summary>
        protected virtual Task<UnityEngine.Object> AddBehaviourAsync(GameObject owner, IHoloStreamComponent component, IUnityScheduler sched)
        {
            // The base class adds nothing, so behaviour components are skipped unless a subclass
            // handles them.
            return Task.FromResult<UnityEngine.Object>(null);
        }

        /// <summary>Called for every mesh renderer built (colliders are made here).</summary>
        protected virtual void OnMeshBuilt(MeshFilter meshFilter)
        {
        }

        /// <summary>
        /// Ids are stored in the accessor as strings.
        /// </summary>
        protected void Register(HoloComponentIdentifier id, UnityEngine.Object obj) => accessor.IdComponents.Add(id.ToString(), obj);

        /// <summary>The texture built for a component id, if any.</summary>
        protected Texture GetTexture(HoloComponentIdentifier id) => textures.TryGetValue(id, out var t) ? t : null;

        /// <summary>
        /// Reads a, b and c as the scaled x, y and z axes and d as the position: a (2,0,0), b
        /// (0,3,0), c (0,0,1) and d (5,0,0) give scale (2,3,1), position (5,0,0) and no rotation.
        /// </summary>
        public static void ApplyLocalTransform(Transform t, Matrix34 m)
        {
            var sx = m.a.Magnitude();
            var sy = m.b.Magnitude();
            var sz = m.c.Magnitude();
            t.localPosition = m.d.ToVec3();
            t.localScale = new Vector3(sx, sy, sz);
            // With a zero-length y or z axis the rotation is left unchanged, which avoids dividing
            // by zero.
            if (sy > 0f && sz > 0f)
                t.localRotation = Quaternion.LookRotation((m.c / sz).ToVec3(), (m.b / sy).ToVec3());
        }

        static Material DefaultMaterial() => new Material(Shader.Find(FallbackShader)) { name = "Default" };

        static Texture BuildTexture(TextureAssetHoloStreamComponent tex)
        {
            // LoadImage replaces the 2×2 size; mipmaps are on.
            var t = new Texture2D(2, 2, TextureFormat.RGBA32, true, tex.IsLinear) { name = tex.Name ?? "Texture" + tex.ComponentId };
            // A texture that fails to decode stays as the placeholder, and a warning is logged.
            if (tex.ImageData == null || !t.LoadImage(tex.ImageData))
                Debug.LogWarning($"Holo texture {t.name} could not be decoded.");
            // Any other filtering keeps the default mode.
            if (tex.ImageFiltering == TextureAssetHoloStreamComponent.ImageFilteringEnum.Nearest)
                t.filterMode = FilterMode.Point;
            else if (tex.ImageFiltering == TextureAssetHoloStreamComponent.ImageFilteringEnum.Bilinear)
                t.filterMode = FilterMode.Bilinear;
            return t;
        }

        Material BuildMaterial(GenericMaterialAssetHoloStreamComponent gma)
        {
            // Unknown shader names fall back to FallbackShader.
            var shader = Shader.Find(gma.ShaderName) ?? Shader.Find(FallbackShader);
            var m = new Material(shader) { name = gma.Name ?? "Material" + gma.ComponentId };
            foreach (var c in gma.Colors)
                m.SetColor(c.Key, c.Value.ToColor());
            foreach (var v in gma.Vectors)
                m.SetVector(v.Key, v.Value.ToVec4());
            foreach (var s in gma.Scalars)
                m.SetFloat(s.Key, s.Value);
            foreach (var t in gma.Textures)
            {
                // A texture id that was not built leaves that slot unset.
                if (textures.TryGetValue(t.Value, out var tex))
                    m.SetTexture(t.Key, tex);
            }
            foreach (var k in gma.Keywords)
                m.EnableKeyword(k);
            return m;
        }

        static Mesh BuildMesh(GeometryAssetHoloStreamComponent geo)
        {
            var mesh = new Mesh { name = geo.Name ?? "Mesh" + geo.ComponentId };
            // Positions are flat x, y, z triples, with vertex i at 3i, 3i+1 and 3i+2.
            int n = geo.VertexCount;
            var v = new Vector3[n];
            for (int i = 0; i < n; i++)
                v[i] = new Vector3(geo.Positions[3 * i], geo.Positions[3 * i + 1], geo.Positions[3 * i + 2]);
            mesh.vertices = v;
            // UVs and normals are used only when there is exactly one per vertex; otherwise UVs
            // are left out and normals are computed.
            if (geo.Uvs != null && geo.Uvs.Length == 2 * n)
            {
                var uv = new Vector2[n];
                for (int i = 0; i < n; i++)
                    uv[i] = new Vector2(geo.Uvs[2 * i], geo.Uvs[2 * i + 1]);
                mesh.uv = uv;
            }
            // Triangles are set after the vertices, because Unity checks their indices against the
            // vertex count.
            mesh.subMeshCount = geo.SubMeshes.Count;
            for (int s = 0; s < geo.SubMeshes.Count; s++)
                mesh.SetTriangles(geo.SubMeshes[s], s);
            if (geo.Normals != null && geo.Normals.Length == 3 * n)
            {
                var nr = new Vector3[n];
                for (int i = 0; i < n; i++)
                    nr[i] = new Vector3(geo.Normals[3 * i], geo.Normals[3 * i + 1], geo.Normals[3 * i + 2]);
                mesh.normals = nr;
            }
            else
            {
                // Runs after the triangles are set, since it needs them.
                mesh.RecalculateNormals();
            }
            mesh.RecalculateBounds();
            return mesh;
        }

        static Mesh BuildProceduralMesh(ProceduralGeometryAssetHoloStreamComponent geo)
        {
            // Anything other than a sphere description yields a default sphere.
            var sphere = geo.Mesh as ProceduralMeshSphere ?? new ProceduralMeshSphere();
            // Segment and ring counts are raised to at least 3 and 2, so 1 and 1 give a sphere of
            // 3 × 2 quads.
            int seg = System.Math.Max(3, sphere.Segments), rings = System.Math.Max(2, sphere.Rings);
            var pos = new List<float>();
            var uv = new List<float>();
            // Lays out a grid of (rings+1) × (seg+1) vertices from the top pole (phi 0, y =
            // Radius) to the bottom pole. The seam column is repeated so that u runs fully from 0
            // to 1, so seg 3 and rings 2 make 12 vertices.
            for (int r = 0; r <= rings; r++)
            {
                float phi = Mathf.PI * r / rings;
                for (int s = 0; s <= seg; s++)
                {
                    float theta = 2f * Mathf.PI * s / seg;
                    pos.Add(sphere.Radius * Mathf.Sin(phi) * Mathf.Cos(theta));
                    pos.Add(sphere.Radius * Mathf.Cos(phi));
                    pos.Add(sphere.Radius * Mathf.Sin(phi) * Mathf.Sin(theta));
                    uv.Add((float)s / seg);
                    uv.Add(1f - (float)r / rings);
                }
            }
            var tris = new List<int>();
            for (int r = 0; r < rings; r++)
            {
                for (int s = 0; s < seg; s++)
                {
                    int i0 = r * (seg + 1) + s, i1 = i0 + seg + 1;
                    // Two triangles per grid quad, so seg 3 and rings 2 give 12 triangles.
                    tris.AddRange(new[] { i0, i0 + 1, i1, i0 + 1, i1 + 1, i1 });
                }
            }
            // The grid goes through BuildMesh under the component's id, and because no normals are
            // given they are computed there.
            var g = new GeometryAssetHoloStreamComponent { Name = "Sphere", Positions = pos.ToArray(), Uvs = uv.ToArray() };
            g.SubMeshes.Add(tris.ToArray());
            g.ComponentId = geo.ComponentId;
            return BuildMesh(g);
        }
    }
}
