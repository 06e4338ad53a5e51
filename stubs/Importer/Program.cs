// Stand-in for the product's importer program, which ModelConverterSystem runs through
// ImporterProxy: reads the command line ImporterProxy writes, converts, reports progress on stdout.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.Holo.ImportProxy;

namespace Importer
{
    public static class Program
    {
        /// <summary>importer --out DEST [--log LOG] [--settings JSON] FILE...</summary>
        public static int Main(string[] args)
        {
            string dest = null, log = null;
            var settings = new ImportSettings();
            var files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--out" when i + 1 < args.Length:
                        dest = args[++i];
                        break;
                    case "--log" when i + 1 < args.Length:
                        log = args[++i];
                        break;
                    case "--settings" when i + 1 < args.Length:
                        settings = JsonConvert.DeserializeObject<ImportSettings>(args[++i]) ?? new ImportSettings();
                        break;
                    default:
                        files.Add(args[i]);
                        break;
                }
            }
            if (dest == null || files.Count == 0)
            {
                Console.Error.WriteLine("usage: Importer --out DEST.holo [--log LOG] [--settings JSON] FILE...");
                return 2;
            }

            using var logWriter = log == null ? null : new StreamWriter(log, true);
            try
            {
                logWriter?.WriteLine($"{DateTime.Now:s} import {string.Join(", ", files)} -> {dest}");
                HoloRoot root = Convert(files, settings, logWriter);
                Console.WriteLine("progress 0.9 Saving");
                HoloIO.SaveHolo(root, dest);
                logWriter?.WriteLine($"{DateTime.Now:s} wrote {dest}");
                Console.WriteLine("progress 1 Done");
                return 0;
            }
            catch (Exception e)
            {
                logWriter?.WriteLine($"{DateTime.Now:s} failed: {e}");
                Console.WriteLine("error " + e.Message.Replace('\n', ' '));
                return 1;
            }
        }

        /// <summary>Converts the files into one document; the first file decides the kind.</summary>
        public static HoloRoot Convert(IList<string> files, ImportSettings settings, TextWriter log = null)
        {
            string ext = Path.GetExtension(files[0]).ToLowerInvariant();
            if (ext == ".gltf" || ext == ".glb")
                return new GltfToHolo(settings, log).Convert(files[0]);
            if (ImagesToHolo.IsImage(ext))
                return ImagesToHolo.Convert(files);
            if (AudioToHolo.IsAudio(ext))
                return AudioToHolo.Convert(files[0]);
            if (TextToHolo.IsText(ext))
                return TextToHolo.Convert(files[0]);
            throw new NotSupportedException($"'{ext}' files are not supported by this importer (glTF, GLB, images, sounds and text are).");
        }

        /// <summary>The root metadata each converted document begins with: its name, its handedness and the importer as its generator.</summary>
        public static RootMetadataHoloStreamComponent NewMetadata(HoloRoot root, string name, bool leftHanded)
        {
            var meta = root.CreateNewRootComponent<RootMetadataHoloStreamComponent>();
            meta.ObjectName = name;
            meta.LeftHanded = leftHanded;
            meta.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry(HoloMeta.Generator, "Importer"));
            return meta;
        }
    }
}
