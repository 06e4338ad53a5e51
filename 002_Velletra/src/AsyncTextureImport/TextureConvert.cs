using System.IO;
using System.Threading.Tasks;
using AsyncTextureImport;
using Velletra.Base.Graphics;
using Velletra.Base.ProcessSys;
using UnityEngine;

namespace Velletra.EngineConnector.Content
{
    /// <summary>
    /// The app's entry points for turning image data into Unity textures.
    /// </summary>
    public static class TextureConvert
    {
        /// <summary>The converter that decodes encoded image files (PNG, JPEG, ...).</summary>
        public static ITextureConverter Converter { get; set; } = new AsyncTextureConverter();

        /// <summary>
        /// Decodes an encoded image file read from data into a texture with the given filtering.
        /// </summary>
        public static Task<Texture> ConvertTextureFromData(string extension, string name, Stream data, long dataLength, FilterMode filter,
            IUnityScheduler sched, bool isLinear, bool compress, bool checkRotationMetadata, IProcessFeedback pf = null)
        {
            return Converter.ConvertTextureFromData(extension, name, data, dataLength, filter, sched, isLinear, compress, checkRotationMetadata, pf);
        }

        /// <summary>
        /// Copies the RGBA32 pixels of img into tex, creating tex when it is null and resizing it
        /// when its size differs from the image's.
        /// </summary>
        public static void TextureFromImage2D(ref Texture2D tex, Image2D img)
        {
            int w = img.Resolution.x, h = img.Resolution.y;
            if (tex == null)
                tex = new Texture2D(w, h, TextureFormat.RGBA32, false);
            else if (tex.width != w || tex.height != h || tex.format != TextureFormat.RGBA32)
                tex.Reinitialize(w, h, TextureFormat.RGBA32, false);

            var src = img.ImageData;
            var pixels = new Color32[w * h];
            for (int i = 0; i < pixels.Length && i * 4 + 3 < src.Length; i++)
                pixels[i] = new Color32(src[i * 4], src[i * 4 + 1], src[i * 4 + 2], src[i * 4 + 3]);
            tex.SetPixels32(pixels);
            tex.Apply();
        }
    }
}
