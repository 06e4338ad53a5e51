/*
 * Tests the .holo format. A sample graph is saved and loaded back unchanged, its metadata is read
 * on its own, and destroying a component removes its subtree. The sample holds metadata, a
 * texture, a material, geometry and an object with two child behaviour components. Each test gets
 * its own temporary folder, made in the constructor and deleted in Dispose, because xUnit creates
 * a new instance for every test.
 */
using System;
using System.IO;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Xunit;

namespace Velletra.Tests.Holo
{
    /// <summary>The .holo format: what is saved loads back as it was.</summary>
    public class HoloIOTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps tests from sharing a folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "holo-io-" + Guid.NewGuid().ToString("N"));

        public HoloIOTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Components refer to each other by ComponentId: the material to the texture, the object
        /// to the geometry and material. The grabbable and switch components are children of the
        /// object's node, not roots.
        /// </summary>
        static HoloRoot Sample()
        {
            var holo = new HoloRoot();
            var meta = holo.CreateNewRootComponent<RootMetadataHoloStreamComponent>();
            meta.ObjectName = "Chair";
            meta.LeftHanded = true;
            meta.OverallBounds = new AxisAlignedBoundingBox(new Float3(-1, 0, -1), new Float3(1, 2, 1));
            meta.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry(HoloMeta.IsMaterial, "false"));
            var tex = holo.CreateNewRootComponent<TextureAssetHoloStreamComponent>();
            // Arbitrary bytes, including 0 and 255, compared byte-for-byte after loading.
            tex.ImageData = new byte[] { 137, 80, 78, 71, 0, 255 };
            tex.ImageFiltering = TextureAssetHoloStreamComponent.ImageFilteringEnum.Nearest;
            var mat = holo.CreateNewRootComponent<GenericMaterialAssetHoloStreamComponent>();
            mat.ShaderName = "Universal Render Pipeline/Lit";
            mat.Colors["_BaseColor"] = new Color4F(0.5f, 0.25f, 1f, 1f);
            mat.Textures["_BaseMap"] = tex.ComponentId;
            var geo = holo.CreateNewRootComponent<GeometryAssetHoloStreamComponent>();
            // Three vertices of three floats each form one triangle, used by the single submesh
            // with indices 0, 1, 2.
            geo.Positions = new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 };
            geo.SubMeshes.Add(new[] { 0, 1, 2 });
            var ob = holo.CreateNewRootComponent<ObjectHoloStreamComponent>();
            ob.Geometry = geo.ComponentId;
            ob.Materials.Add(mat.ComponentId);
            ob.OffsetTransform = Matrix34.Translation(new Float3(0, 1, 0));
            holo.CreateNewComponent<GrabbableBehaviourHoloComponent>(holo.Find(ob.ComponentId)).Data =
                new GrabbableData { MoveType = GrabbableData.MovementTypeEnum.Plane };
            var sw = holo.CreateNewComponent<SwitchTransformHoloComponent>(holo.Find(ob.ComponentId));
            sw.Data = new SwitchTransformData();
            sw.Data.Conditions.Add(new VisibilityCondition
            {
                VisibilityMethod = VisibilityCondition.VisibilityMethodEnum.InsideSphericalVolume,
                GeometricObject = new Sphere(new Float3(1, 2, 3), 4),
                DistanceThreshold = 0.5f
            });
            return holo;
        }

        /// <summary>
        /// Saves into memory and decodes the bytes as UTF-8, so two graphs can be compared by their
        /// whole saved text.
        /// </summary>
        static string Text(HoloRoot holo)
        {
            using var ms = new MemoryStream();
            HoloIO.SaveHolo(holo, ms);
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        [Fact]
        public void SavedHoloLoadsBackUnchanged()
        {
            var holo = Sample();
            var path = Path.Combine(dir, "chair.holo");
            HoloIO.SaveHolo(holo, path);

            HoloRoot loaded;
            using (var fs = File.OpenRead(path))
                loaded = HoloIO.LoadHolo(fs, fs.Length);

            // Saving the loaded graph must produce exactly the text of saving the original.
            Assert.Equal(Text(holo), Text(loaded));
            Assert.Equal(holo.NodesById.Count, loaded.NodesById.Count);
            var ob = loaded.AllOf<ObjectHoloStreamComponent>().Single();
            var sw = loaded.Find(ob.ComponentId).Children.Select(c => c.Component).OfType<SwitchTransformHoloComponent>().Single();
            // The condition's geometric object must come back as a Sphere, with its radius kept.
            var sphere = Assert.IsType<Sphere>(sw.Data.Conditions[0].GeometricObject);
            Assert.Equal(4f, sphere.Radius);
            Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 255 }, loaded.AllOf<TextureAssetHoloStreamComponent>().Single().ImageData);

            // A component added after loading gets an identifier not used in the file.
            var added = loaded.CreateNewRootComponent<TransformNodeHoloStreamComponent>();
            Assert.Equal(holo.NodesById.Count + 1, loaded.NodesById.Count);
            Assert.Same(added, loaded.Find(added.ComponentId).Component);
        }

        [Fact]
        public void MetadataLoadsAlone()
        {
            var path = Path.Combine(dir, "chair.holo");
            HoloIO.SaveHolo(Sample(), path);

            // Only the root metadata is read from the file.
            var meta = HoloIO.LoadHoloMetadata(path);

            Assert.Equal("Chair", meta.ObjectName);
            Assert.Equal(new Float3(1, 2, 1), meta.OverallBounds.max);
            Assert.Contains(meta.Metadata, m => m.Key == HoloMeta.IsMaterial && m.Value == "false");
        }

        [Fact]
        public void DestroyComponentRemovesItsSubtree()
        {
            var holo = Sample();
            var ob = holo.Find(holo.AllOf<ObjectHoloStreamComponent>().Single().ComponentId);
            int before = holo.NodesById.Count;

            holo.DestroyComponent(ob);

            // Three nodes go: the object and its grabbable and switch children, while the
            // geometry, material and texture it refers to remain.
            Assert.Equal(before - 3, holo.NodesById.Count);
            Assert.DoesNotContain(ob, holo.Roots);
            // No grabbable component is left anywhere in the graph.
            Assert.Empty(holo.AllOf<GrabbableBehaviourHoloComponent>());
        }
    }
}
