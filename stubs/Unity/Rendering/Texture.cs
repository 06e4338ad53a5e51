// Stand-in for UnityEngine.Texture: the base of every texture. Nothing is drawn; the pixels are kept as data.
namespace UnityEngine
{
    /// <summary>Base class of Texture2D, RenderTexture and Cubemap: size, sampling settings and pixel access for copies.</summary>
    public class Texture : Object
    {
        private int mipCount = 1;

        protected Texture()
        {
        }

        /// <summary>Width in pixels.</summary>
        public virtual int width { get; set; }

        /// <summary>Height in pixels.</summary>
        public virtual int height { get; set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        public int anisoLevel { get; set; } = 1;

        public float mipMapBias { get; set; }

        /// <summary>Number of mip levels: 1 without a mip chain, otherwise down to 1x1.</summary>
        public int mipmapCount
        {
            get { return mipCount; }
        }

        internal void SetMipChain(bool mipChain)
        {
            mipCount = 1;
            if (mipChain)
            {
                int size = System.Math.Max(width, height);
                while (size > 1)
                {
                    size >>= 1;
                    mipCount++;
                }
            }
        }

        /// <summary>Copy of the level-0 pixels, row by row from the bottom, as Unity stores them.</summary>
        internal virtual Color[] ReadPixelData()
        {
            return new Color[width * height];
        }

        /// <summary>Replaces the level-0 pixels with <paramref name="pixels"/> of the texture's own size.</summary>
        internal virtual void WritePixelData(Color[] pixels)
        {
        }

        /// <summary>Nearest-pixel rescale of a bottom-up pixel block, used by copies between textures of different sizes.</summary>
        internal static Color[] Resample(Color[] src, int srcWidth, int srcHeight, int dstWidth, int dstHeight)
        {
            Color[] dst = new Color[dstWidth * dstHeight];
            if (srcWidth <= 0 || srcHeight <= 0)
            {
                return dst;
            }
            for (int y = 0; y < dstHeight; y++)
            {
                int sy = (int)((y + 0.5f) * srcHeight / dstHeight);
                for (int x = 0; x < dstWidth; x++)
                {
                    int sx = (int)((x + 0.5f) * srcWidth / dstWidth);
                    dst[y * dstWidth + x] = src[sy * srcWidth + sx];
                }
            }
            return dst;
        }
    }
}
