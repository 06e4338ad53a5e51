using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velletra.Holo.HoloComponents;

namespace Velletra.Holo
{
    /// <summary>
    /// Reads and writes .holo (and .holomat) files; the format is described on <see cref="HoloDocument"/>.
    /// </summary>
    public static class HoloIO
    {
        /// <summary>Reads a document of <paramref name="len"/> bytes (the rest of the stream when negative).</summary>
        public static HoloRoot LoadHolo(Stream stream, long len)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            Stream source = stream;
            if (len >= 0)
            {
                var buf = new byte[len];
                int read = 0;
                while (read < len)
                {
                    int n = stream.Read(buf, read, (int)System.Math.Min(len - read, 1 << 20));
                    if (n <= 0)
                        throw new EndOfStreamException("Holo stream ended after " + read + " of " + len + " bytes.");
                    read += n;
                }
                source = new MemoryStream(buf, false);
            }
            using var reader = new JsonTextReader(new StreamReader(source, Encoding.UTF8));
            var doc = HoloSerialization.CreateSerializer().Deserialize<HoloDocument>(reader);
            return FromDocument(doc);
        }

        /// <summary>
        /// The document's root metadata, read without the rest of the file; null when it has none.
        /// </summary>
        public static RootMetadataHoloStreamComponent LoadHoloMetadata(string path)
        {
            using var fs = File.OpenRead(path);
            return LoadHoloMetadata(fs);
        }

        /// <summary>The root metadata of a document read from <paramref name="stream"/> (an upload, say); null when it has none.</summary>
        public static RootMetadataHoloStreamComponent LoadHoloMetadata(Stream stream)
        {
            using var reader = new JsonTextReader(new StreamReader(stream, Encoding.UTF8, false, 1 << 16, true));
            while (reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName && (string)reader.Value == "Roots" && reader.Depth == 1)
                {
                    if (!reader.Read() || reader.TokenType != JsonToken.StartArray || !reader.Read() || reader.TokenType != JsonToken.StartObject)
                        return null;
                    var first = JObject.Load(reader);
                    var node = first.ToObject<HoloNode>(HoloSerialization.CreateSerializer());
                    return node?.Component as RootMetadataHoloStreamComponent;
                }
            }
            return null;
        }

        public static void SaveHolo(HoloRoot root, Stream stream)
        {
            var doc = new HoloDocument();
            doc.Roots.AddRange(root.Roots);
            using var writer = new StreamWriter(stream, new UTF8Encoding(false), 1 << 16, true);
            HoloSerialization.CreateSerializer().Serialize(writer, doc);
        }

        /// <summary>Writes the document to <paramref name="path"/>, replacing the file only once it is complete.</summary>
        public static void SaveHolo(HoloRoot root, string path)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            var tmp = path + ".tmp";
            using (var fs = File.Create(tmp))
                SaveHolo(root, fs);
            File.Move(tmp, path, true);
        }

        static HoloRoot FromDocument(HoloDocument doc)
        {
            if (doc == null)
                throw new FormatException("Empty holo document.");
            var root = new HoloRoot();
            foreach (var node in doc.Roots)
            {
                if (node?.Component == null)
                    throw new FormatException("Holo node without a component.");
                root.Adopt(node, null);
                root.Roots.Add(node);
            }
            return root;
        }
    }
}
