// Stand-in for AsyncImageLoader, which decodes images through the native FreeImage library: here
// the image is decoded by Texture2D.LoadImage. A format that cannot be decoded throws, as FreeImage
// does, so callers fall back to their standard load.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace AsyncImageLoader
{
    public class LoaderSettings
    {
        public bool generateMipmap = true;
        public bool autoMipmapCount = true;
        public int mipmapCount;
        public bool linear;
        public bool markNonReadable = true;
        public bool compress;
        public FreeImage.Format format = FreeImage.Format.FIF_UNKNOWN;
    }

    public static class AsyncImageLoader
    {
        public static Task<Texture2D> CreateFromImageAsync(byte[] imageData, LoaderSettings loaderSettings)
        {
            if (loaderSettings.format != FreeImage.Format.FIF_UNKNOWN && loaderSettings.format != FreeImage.Format.FIF_PNG && loaderSettings.format != FreeImage.Format.FIF_JPEG)
            {
                throw new Exception($"Image format {loaderSettings.format} cannot be decoded here");
            }

            var texture = new Texture2D(2, 2, TextureFormat.RGBA32, loaderSettings.generateMipmap, loaderSettings.linear);
            if (!texture.LoadImage(imageData, loaderSettings.markNonReadable))
            {
                throw new Exception("Image data could not be decoded");
            }
            return Task.FromResult(texture);
        }
    }
}
