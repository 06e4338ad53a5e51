// Stand-in for the product's importer program: a glTF/GLB model into a .holo, read with SharpGLTF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using SharpGLTF.Schema2;
using Velletra.Base.Math;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.Holo.ImportProxy;

namespace Importer
{
    /// <summary>
    /// Nodes become transform or object components, meshes geometry components (one sub-mesh per
    /// triangle primitive), materials the app's own lit materials (Velletra/Lit: _Color, _MainTex,
    /// _FADE when blended) and images texture components. With
    /// <see cref="ImportSettings.ToLeftHanded"/> the X axis is mirrored (glTF is right-handed).
    /// </summary>
    public class GltfToHolo
    {
        public const string LitShader = "Velletra/Lit";

        readonly ImportSettings settings;
        readonly TextWriter log;
        readonly HoloRoot root = new HoloRoot();
        readonly Dictionary<int, HoloComponentIdentifier> meshes = new Dictionary<int, HoloComponentIdentifier>();
        readonly Dictionary<int, List<HoloComponentIdentifier>> meshMaterials = new Dictionary<int, List<HoloComponentIdentifier>>();
        readonly Dictionary<int, HoloComponentIdentifier> materials = new Dictionary<int, HoloComponentIdentifier>();
        readonly Dictionary<int, HoloComponentIdentifier> textures = new Dictionary<int, HoloComponentIdentifier>();
        Float3 boundsMin = new Float3(float.MaxValue, float.MaxValue, float.MaxValue);
        Float3 boundsMax = new Float3(float.MinValue, float.MinValue, float.MinValue);
        HoloComponentIdentifier defaultMaterial;

        public GltfToHolo(ImportSettings settings, TextWriter log = null)
        {
            this.settings = settings ?? new ImportSettings();
            this.log = log;
        }

        float Mirror => settings.ToLeftHanded ? -1f : 1f;

        public HoloRoot Convert(string path)
        {
            var model = ModelRoot.Load(path);
            var meta = Program.NewMetadata(root, Path.GetFileNameWithoutExtension(path), settings.ToLeftHanded);
            if (settings.PreventAppResize)
                meta.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry("ScaleDisabled", "true"));
            if (settings.PreventAppPlaceOnFloor)
                meta.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry("ImportOffsetDisabled", "true"));

            var scene = model.DefaultScene ?? model.LogicalScenes.FirstOrDefault();
            if (scene == null)
                throw new InvalidDataException("The glTF file has no scene.");
            var tops = scene.VisualChildren.ToList();
            for (int i = 0; i < tops.Count; i++)
            {
                var top = AddNode(tops[i], null, Matrix4x4.Identity);
                AddBehaviour(top);
                Console.WriteLine(FormattableString.Invariant($"progress {0.8f * (i + 1) / tops.Count} {tops[i].Name}"));
            }
            meta.OverallBounds = boundsMin.x <= boundsMax.x
                ? new AxisAlignedBoundingBox(boundsMin, boundsMax)
                : new AxisAlignedBoundingBox(new Float3(0, 0, 0), new Float3(0, 0, 0));
            log?.WriteLine($"{root.NodesById.Count} components, {meshes.Count} meshes, {materials.Count} materials, {textures.Count} textures");
            return root;
        }

        HoloNode AddNode(Node node, HoloNode parent, Matrix4x4 parentWorld)
        {
            var local = node.LocalMatrix;
            var world = local * parentWorld;
            IHoloStreamComponent comp;
            if (node.Mesh != null)
            {
                var ob = parent == null ? root.CreateNewRootComponent<ObjectHoloStreamComponent>() : root.CreateNewComponent<ObjectHoloStreamComponent>(parent);
                ob.Name = node.Name ?? node.Mesh.Name ?? "Object" + node.LogicalIndex;
                ob.OffsetTransform = ToMatrix34(local);
                ob.Geometry = GetMesh(node.Mesh);
                ob.Materials = meshMaterials[node.Mesh.LogicalIndex].ToList();
                GrowBounds(node.Mesh, world);
                comp = ob;
            }
            else
            {
                var tn = parent == null ? root.CreateNewRootComponent<TransformNodeHoloStreamComponent>() : root.CreateNewComponent<TransformNodeHoloStreamComponent>(parent);
                tn.Name = node.Name ?? "Node" + node.LogicalIndex;
                tn.Transform = ToMatrix34(local);
                comp = tn;
            }
            var holoNode = root.Find(comp.ComponentId);
            foreach (var child in node.VisualChildren)
                AddNode(child, holoNode, world);
            return holoNode;
        }

        void AddBehaviour(HoloNode top)
        {
            switch (settings.HoloBehaviour)
            {
                case HoloPreprocessOptions.HoloBehaviours.Grabbable:
                    root.CreateNewComponent<GrabbableBehaviourHoloComponent>(top).Data = new GrabbableData { MoveType = GrabbableData.MovementTypeEnum.CanGrabAndMove };
                    break;
                case HoloPreprocessOptions.HoloBehaviours.Teleportable:
                    root.CreateNewComponent<SolidSurfaceHoloComponent>(top).Data = new SolidSurfaceData { TeleportingAllowed = true, SurfaceScale = 1f };
                    break;
            }
        }

        HoloComponentIdentifier GetMesh(Mesh mesh)
        {
            if (meshes.TryGetValue(mesh.LogicalIndex, out var id))
                return id;
            var geo = root.CreateNewRootComponent<GeometryAssetHoloStreamComponent>();
            geo.Name = mesh.Name ?? "Mesh" + mesh.LogicalIndex;
            var pos = new List<float>();
            var nrm = new List<float>();
            var uv = new List<float>();
            var mats = new List<HoloComponentIdentifier>();
            bool allNormals = true, allUvs = true;
            foreach (var prim in mesh.Primitives)
            {
                if (prim.DrawPrimitiveType != PrimitiveType.TRIANGLES && prim.DrawPrimitiveType != PrimitiveType.TRIANGLE_STRIP && prim.DrawPrimitiveType != PrimitiveType.TRIANGLE_FAN)
                {
                    log?.WriteLine($"skipped a {prim.DrawPrimitiveType} primitive of {geo.Name}");
                    continue;
                }
                int baseVertex = pos.Count / 3;
                var p = prim.GetVertexAccessor("POSITION").AsVector3Array();
                foreach (var v in p)
                    pos.AddRange(new[] { v.X * Mirror, v.Y, v.Z });
                var n = prim.GetVertexAccessor("NORMAL")?.AsVector3Array();
                allNormals &= n != null;
                if (n != null)
                    foreach (var v in n)
                        nrm.AddRange(new[] { v.X * Mirror, v.Y, v.Z });
                var t = prim.GetVertexAccessor("TEXCOORD_0")?.AsVector2Array();
                allUvs &= t != null;
                if (t != null)
                    foreach (var v in t)
                        uv.AddRange(new[] { v.X, 1f - v.Y });
                var tris = new List<int>();
                foreach (var (a, b, c) in prim.GetTriangleIndices())
                {
                    if (settings.ToLeftHanded)
                        tris.AddRange(new[] { baseVertex + a, baseVertex + c, baseVertex + b });
                    else
                        tris.AddRange(new[] { baseVertex + a, baseVertex + b, baseVertex + c });
                }
                geo.SubMeshes.Add(tris.ToArray());
                mats.Add(GetMaterial(prim.Material));
            }
            geo.Positions = pos.ToArray();
            geo.Normals = allNormals && !settings.RebuildNormals ? nrm.ToArray() : new float[0];
            geo.Uvs = allUvs ? uv.ToArray() : new float[0];
            meshes[mesh.LogicalIndex] = geo.ComponentId;
            meshMaterials[mesh.LogicalIndex] = mats;
            return geo.ComponentId;
        }

        HoloComponentIdentifier GetMaterial(Material material)
        {
            if (material == null)
            {
                if (defaultMaterial.IsNone)
                {
                    var d = root.CreateNewRootComponent<GenericMaterialAssetHoloStreamComponent>();
                    d.Name = "Default";
                    d.ShaderName = LitShader;
                    d.Colors["_Color"] = new Color4F(1f, 1f, 1f, 1f);
                    defaultMaterial = d.ComponentId;
                }
                return defaultMaterial;
            }
            if (materials.TryGetValue(material.LogicalIndex, out var id))
                return id;
            var gma = root.CreateNewRootComponent<GenericMaterialAssetHoloStreamComponent>();
            gma.Name = material.Name ?? "Material" + material.LogicalIndex;
            gma.ShaderName = LitShader;
            var baseColor = material.FindChannel("BaseColor");
            var c = baseColor?.Parameter ?? Vector4.One;
            gma.Colors["_Color"] = new Color4F(c.X, c.Y, c.Z, c.W);
            if (baseColor?.Texture?.PrimaryImage != null)
                gma.Textures["_MainTex"] = GetTexture(baseColor.Value.Texture.PrimaryImage, baseColor.Value.Texture.Sampler);
            var mr = material.FindChannel("MetallicRoughness");
            if (mr != null)
            {
                // glTF keeps metallic and roughness factors in the parameter's X and Y.
                gma.Scalars["_Metallic"] = mr.Value.Parameter.X;
                gma.Scalars["_Smoothness"] = 1f - mr.Value.Parameter.Y;
            }
            var emissive = material.FindChannel("Emissive");
            if (emissive != null && emissive.Value.Parameter.X + emissive.Value.Parameter.Y + emissive.Value.Parameter.Z > 0f)
            {
                var e = emissive.Value.Parameter;
                gma.Colors["_EmissionColor"] = new Color4F(e.X, e.Y, e.Z, 1f);
                gma.Keywords.Add("_EMISSION");
            }
            if (material.Alpha == AlphaMode.BLEND)
                gma.Keywords.Add("_FADE");
            materials[material.LogicalIndex] = gma.ComponentId;
            return gma.ComponentId;
        }

        HoloComponentIdentifier GetTexture(Image image, TextureSampler sampler)
        {
            if (textures.TryGetValue(image.LogicalIndex, out var id))
                return id;
            var tex = root.CreateNewRootComponent<TextureAssetHoloStreamComponent>();
            tex.Name = image.Name ?? "Image" + image.LogicalIndex;
            var content = image.Content;
            tex.Extension = "." + content.FileExtension;
            tex.ImageData = content.Content.ToArray();
            tex.ImageFiltering = sampler != null && sampler.MagFilter == TextureInterpolationFilter.NEAREST
                ? TextureAssetHoloStreamComponent.ImageFilteringEnum.Nearest
                : TextureAssetHoloStreamComponent.ImageFilteringEnum.Default;
            textures[image.LogicalIndex] = tex.ComponentId;
            return tex.ComponentId;
        }

        void GrowBounds(Mesh mesh, Matrix4x4 world)
        {
            foreach (var prim in mesh.Primitives)
            {
                foreach (var v in prim.GetVertexAccessor("POSITION").AsVector3Array())
                {
                    var w = Vector3.Transform(v, world);
                    var f = new Float3(w.X * Mirror, w.Y, w.Z);
                    boundsMin = new Float3(System.Math.Min(boundsMin.x, f.x), System.Math.Min(boundsMin.y, f.y), System.Math.Min(boundsMin.z, f.z));
                    boundsMax = new Float3(System.Math.Max(boundsMax.x, f.x), System.Math.Max(boundsMax.y, f.y), System.Math.Max(boundsMax.z, f.z));
                }
            }
        }

        /// <summary>
        /// System.Numerics keeps row vectors (translation in M41..M43); with the mirror S the result
        /// is S·M·S, i.e. the x axis column negated and every column's x negated.
        /// </summary>
        Matrix34 ToMatrix34(Matrix4x4 m)
        {
            float s = Mirror;
            var a = new Float3(m.M11, m.M12 * s, m.M13 * s);
            var b = new Float3(m.M21 * s, m.M22, m.M23);
            var c = new Float3(m.M31 * s, m.M32, m.M33);
            var d = new Float3(m.M41 * s, m.M42, m.M43);
            return new Matrix34(a, b, c, d);
        }
    }
}
