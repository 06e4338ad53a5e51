// Stand-in for the product's importer program: an image into a .holo of a picture standing on
// the floor (a quad of the image's aspect, with the image as its material's texture).
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using Velletra.Base.Math;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Importer
{
    public static class ImagesToHolo
    {
        static readonly string[] Extensions = { ".png", ".jpg", ".jpeg", ".bmp", ".tga", ".gif", ".tif", ".tiff", ".exr", ".hdr", ".webp" };

        public static bool IsImage(string ext) => Extensions.Contains(ext);

        public static HoloRoot Convert(System.Collections.Generic.IList<string> files)
        {
            var root = new HoloRoot();
            var meta = Program.NewMetadata(root, Path.GetFileNameWithoutExtension(files[0]), true);
            for (int i = 0; i < files.Count; i++)
            {
                string ext = Path.GetExtension(files[i]).ToLowerInvariant();
                if (!IsImage(ext))
                    throw new NotSupportedException($"'{Path.GetFileName(files[i])}' is not an image.");
                var tex = root.CreateNewRootComponent<TextureAssetHoloStreamComponent>();
                tex.Name = Path.GetFileNameWithoutExtension(files[i]);
                tex.Extension = ext;
                tex.ImageData = File.ReadAllBytes(files[i]);
                if (i == 0)
                    AddPicture(root, meta, tex);
                Console.WriteLine(FormattableString.Invariant($"progress {0.9f * (i + 1) / files.Count} {tex.Name}"));
            }
            return root;
        }

        /// <summary>A quad one unit high, as wide as the image's aspect, with the image on its front (the -Z side).</summary>
        static void AddPicture(HoloRoot root, RootMetadataHoloStreamComponent meta, TextureAssetHoloStreamComponent tex)
        {
            var info = ImageInfo.FromStream(new MemoryStream(tex.ImageData));
            float w = info == null || info.Value.Height == 0 ? 1f : (float)info.Value.Width / info.Value.Height;
            var geo = root.CreateNewRootComponent<GeometryAssetHoloStreamComponent>();
            geo.Name = tex.Name;
            geo.Positions = new[] { -w / 2, 0, 0, w / 2, 0, 0, w / 2, 1, 0, -w / 2, 1, 0 };
            geo.Normals = new float[] { 0, 0, -1, 0, 0, -1, 0, 0, -1, 0, 0, -1 };
            geo.Uvs = new float[] { 0, 0, 1, 0, 1, 1, 0, 1 };
            geo.SubMeshes.Add(new[] { 0, 2, 1, 0, 3, 2 });
            var mat = root.CreateNewRootComponent<GenericMaterialAssetHoloStreamComponent>();
            mat.Name = tex.Name;
            mat.ShaderName = GltfToHolo.LitShader;
            mat.Colors["_Color"] = new Color4F(1f, 1f, 1f, 1f);
            mat.Textures["_MainTex"] = tex.ComponentId;
            var ob = root.CreateNewRootComponent<ObjectHoloStreamComponent>();
            ob.Name = tex.Name;
            ob.Geometry = geo.ComponentId;
            ob.Materials.Add(mat.ComponentId);
            meta.OverallBounds = new AxisAlignedBoundingBox(new Float3(-w / 2, 0, 0), new Float3(w / 2, 1, 0));
        }
    }
}
