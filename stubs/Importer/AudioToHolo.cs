// Stand-in for the product's importer program: a sound file into a .holo of one object that
// carries the sound, kept encoded as in the file.
using System.IO;
using System.Linq;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Importer
{
    public static class AudioToHolo
    {
        static readonly string[] Extensions = { ".mp3", ".wav", ".ogg" };

        public static bool IsAudio(string ext) => Extensions.Contains(ext);

        public static HoloRoot Convert(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            var root = new HoloRoot();
            Program.NewMetadata(root, name, true);
            var ob = root.CreateNewRootComponent<ObjectHoloStreamComponent>();
            ob.Name = name;
            var audio = root.CreateNewComponent<AudioAssetHoloStreamComponent>(root.Find(ob.ComponentId));
            audio.Name = name;
            audio.Extension = Path.GetExtension(file).ToLowerInvariant();
            audio.AudioData = File.ReadAllBytes(file);
            return root;
        }
    }
}
