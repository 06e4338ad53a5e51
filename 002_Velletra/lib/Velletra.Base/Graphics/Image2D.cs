using System;
using Velletra.Base.Math;

namespace Velletra.Base.Graphics
{
    /// <summary>
    /// An image whose pixels are held in a managed array.
    /// </summary>
    public class Image2D : IImage2D
    {
        /// <summary>
        /// What an image is used as, which decides its colour space and whether it may be
        /// compressed on the GPU.
        /// </summary>
        public enum ImageTextureTypeEnum
        {
            /// <summary>Data (normals, masks, luminance): linear values, compressible.</summary>
            LinearLum_0 = 0,
            /// <summary>A colour image: sRGB, compressible.</summary>
            sRGBNotLinearLum_1 = 1,
            /// <summary>A general material texture: sRGB, compressible.</summary>
            Texture,
            /// <summary>A 3D object's icon: sRGB, kept uncompressed so it stays crisp.</summary>
            ThreeDIconTexture,
        }

        public Image2D(Int2 resolution, byte[] imageData)
        {
            Resolution = resolution;
            ImageData = imageData ?? throw new ArgumentNullException(nameof(imageData));
        }

        public Int2 Resolution { get; }

        public byte[] ImageData { get; }
    }

    /// <summary>
    /// Properties of <see cref="Image2D.ImageTextureTypeEnum"/>.
    /// </summary>
    public static class ImageTextureTypeEnumExtensions
    {
        /// <summary>True when the pixels hold linear values rather than sRGB colours.</summary>
        public static bool GetIsLinear(this Image2D.ImageTextureTypeEnum type) =>
            type == Image2D.ImageTextureTypeEnum.LinearLum_0;

        /// <summary>True when the image may be stored compressed.</summary>
        public static bool GetCanCompress(this Image2D.ImageTextureTypeEnum type) =>
            type != Image2D.ImageTextureTypeEnum.ThreeDIconTexture;
    }
}
