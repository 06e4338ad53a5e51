// Stand-in for the product's importer program: images into a .holo of texture components.
using System;
using System.IO;
using System.Linq;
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
            var meta = root.CreateNewRootComponent<RootMetadataHoloStreamComponent>();
            meta.ObjectName = Path.GetFileNameWithoutExtension(files[0]);
            meta.LeftHanded = true;
            meta.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry(HoloMeta.Generator, "Importer"));
            for (int i = 0; i < files.Count; i++)
            {
                string ext = Path.GetExtension(files[i]).ToLowerInvariant();
                if (!IsImage(ext))
                    throw new NotSupportedException($"'{Path.GetFileName(files[i])}' is not an image.");
                var tex = root.CreateNewRootComponent<TextureAssetHoloStreamComponent>();
                tex.Name = Path.GetFileNameWithoutExtension(files[i]);
                tex.Extension = ext;
                tex.ImageData = File.ReadAllBytes(files[i]);
                Console.WriteLine(FormattableString.Invariant($"progress {0.9f * (i + 1) / files.Count} {tex.Name}"));
            }
            return root;
        }
    }
}
