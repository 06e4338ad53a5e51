// Stand-in for UnityEngine.Texture2D (and ImageConversion's LoadImage/EncodeTo*): pixels kept in the texture's own
// raw layout, PNG/JPEG decoded with StbImageSharp and encoded with StbImageWriteSharp.
using System;
using System.IO;
using Unity.Collections;

namespace UnityEngine
{
    /// <summary>A CPU-side 2D texture. Rows run from the bottom up, as in Unity.</summary>
    public sealed class Texture2D : Texture
    {
        private static Texture2D gray;

        private TextureFormat textureFormat;
        private byte[] raw;

        /// <summary>Whether raw sits in pinned memory (a copy made by Instantiate does not), so raw views stay valid.</summary>
        [NonSerialized]
        private bool rawPinned;
        private bool readable = true;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
        {
        }

        /// <summary>
        /// The linear argument is ignored here. Colors are stored and read as given, with no sRGB
        /// handling of any kind.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            Allocate(width, height, textureFormat, mipChain);
        }

        public TextureFormat format
        {
            get { return textureFormat; }
        }

        public override int width
        {
            get { return base.width; }
            set { throw new NotSupportedException("Texture2D width cannot be set; use Reinitialize"); }
        }

        public override int height
        {
            get { return base.height; }
            set { throw new NotSupportedException("Texture2D height cannot be set; use Reinitialize"); }
        }

        public static Texture2D grayTexture
        {
            get { return gray ?? (gray = SolidTexture("UnityGrey", new Color(0.5f, 0.5f, 0.5f, 0.5f))); }
        }

        private static Texture2D SolidTexture(string name, Color color)
        {
            Texture2D tex = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            tex.name = name;
            Color[] pixels = new Color[16];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
            tex.SetPixels(pixels);
            return tex;
        }

        private void Allocate(int w, int h, TextureFormat fmt, bool mipChain)
        {
            if (w < 0 || h < 0)
            {
                throw new ArgumentException("Texture2D dimensions must be >= 0");
            }
            base.width = w;
            base.height = h;
            textureFormat = fmt;
            // Only the top mip level is stored here, width * height pixels. In Unity, the raw data
            // of a texture with a mip chain also holds the smaller levels, so GetRawTextureData
            // returns more bytes there.
            raw = GC.AllocateArray<byte>(w * h * BytesPerPixel(fmt), true);
            rawPinned = true;
            SetMipChain(mipChain);
        }

        internal static int BytesPerPixel(TextureFormat fmt)
        {
            switch (fmt)
            {
                case TextureFormat.Alpha8:
                case TextureFormat.R8:
                    return 1;
                case TextureFormat.RGB24:
                    return 3;
                case TextureFormat.RGBAHalf:
                    return 8;
                case TextureFormat.RGBAFloat:
                    return 16;
                // Every format not listed here, compressed ones included, takes four bytes per
                // pixel in RGBA order. Unity keeps each format's own layout, and its SetPixels
                // refuses compressed formats.
                default:
                    return 4;
            }
        }

        private Color ReadAt(int index)
        {
            int o = index * BytesPerPixel(textureFormat);
            switch (textureFormat)
            {
                case TextureFormat.Alpha8:
                    return new Color(1f, 1f, 1f, raw[o] / 255f);
                case TextureFormat.R8:
                    return new Color(raw[o] / 255f, 0f, 0f, 1f);
                case TextureFormat.RGB24:
                    return new Color(raw[o] / 255f, raw[o + 1] / 255f, raw[o + 2] / 255f, 1f);
                case TextureFormat.ARGB32:
                    return new Color(raw[o + 1] / 255f, raw[o + 2] / 255f, raw[o + 3] / 255f, raw[o] / 255f);
                case TextureFormat.BGRA32:
                    return new Color(raw[o + 2] / 255f, raw[o + 1] / 255f, raw[o] / 255f, raw[o + 3] / 255f);
                case TextureFormat.RGBAHalf:
                    return new Color((float)BitConverter.ToHalf(raw, o), (float)BitConverter.ToHalf(raw, o + 2), (float)BitConverter.ToHalf(raw, o + 4), (float)BitConverter.ToHalf(raw, o + 6));
                case TextureFormat.RGBAFloat:
                    return new Color(BitConverter.ToSingle(raw, o), BitConverter.ToSingle(raw, o + 4), BitConverter.ToSingle(raw, o + 8), BitConverter.ToSingle(raw, o + 12));
                default:
                    return new Color(raw[o] / 255f, raw[o + 1] / 255f, raw[o + 2] / 255f, raw[o + 3] / 255f);
            }
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        private void WriteAt(int index, Color c)
        {
            int o = index * BytesPerPixel(textureFormat);
            switch (textureFormat)
            {
                case TextureFormat.Alpha8:
                    raw[o] = ToByte(c.a);
                    break;
                case TextureFormat.R8:
                    raw[o] = ToByte(c.r);
                    break;
                case TextureFormat.RGB24:
                    raw[o] = ToByte(c.r);
                    raw[o + 1] = ToByte(c.g);
                    raw[o + 2] = ToByte(c.b);
                    break;
                case TextureFormat.ARGB32:
                    raw[o] = ToByte(c.a);
                    raw[o + 1] = ToByte(c.r);
                    raw[o + 2] = ToByte(c.g);
                    raw[o + 3] = ToByte(c.b);
                    break;
                case TextureFormat.BGRA32:
                    raw[o] = ToByte(c.b);
                    raw[o + 1] = ToByte(c.g);
                    raw[o + 2] = ToByte(c.r);
                    raw[o + 3] = ToByte(c.a);
                    break;
                case TextureFormat.RGBAHalf:
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o, 2), (Half)c.r);
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o + 2, 2), (Half)c.g);
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o + 4, 2), (Half)c.b);
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o + 6, 2), (Half)c.a);
                    break;
                case TextureFormat.RGBAFloat:
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o, 4), c.r);
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o + 4, 4), c.g);
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o + 8, 4), c.b);
                    BitConverter.TryWriteBytes(new Span<byte>(raw, o + 12, 4), c.a);
                    break;
                default:
                    raw[o] = ToByte(c.r);
                    raw[o + 1] = ToByte(c.g);
                    raw[o + 2] = ToByte(c.b);
                    raw[o + 3] = ToByte(c.a);
                    break;
            }
        }

        private void CheckReadable()
        {
            if (!readable)
            {
                throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
            }
        }

        private int WrapCoord(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                return Math.Clamp(v, 0, size - 1);
            }
            int m = v % size;
            return m < 0 ? m + size : m;
        }

        public Color GetPixel(int x, int y)
        {
            CheckReadable();
            if (width == 0 || height == 0)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            return ReadAt(WrapCoord(y, height) * width + WrapCoord(x, width));
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, width, height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckReadable();
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    result[j * blockWidth + i] = ReadAt((y + j) * width + x + i);
                }
            }
            return result;
        }

        public Color32[] GetPixels32()
        {
            Color[] pixels = GetPixels();
            Color32[] result = new Color32[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color c = pixels[i];
                result[i] = new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckReadable();
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    WriteAt((y + j) * width + x + i, colors[j * blockWidth + i]);
                }
            }
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < width * height)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Color[] pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = colors[i];
                pixels[i] = new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
            }
            SetPixels(pixels);
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width + " or " + y + " + " + blockHeight + " > " + height + ")");
            }
        }

        /// <summary>Uploads the CPU pixels to the GPU in Unity; here the pixels are already the texture's data.</summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
            CheckReadable();
            if (makeNoLongerReadable)
            {
                readable = false;
            }
        }

        /// <summary>Copies a block of the active render target (RenderTexture.active, or the screen) into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            CheckReadable();
            RenderTexture target = RenderTexture.active ?? RenderTexture.ScreenBuffer;
            Color[] src = target.ReadPixelData();
            int sx0 = (int)source.x;
            int sy0 = (int)source.y;
            int w = (int)source.width;
            int h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                int sy = sy0 + j;
                int dy = destY + j;
                // Source rows and columns outside the render target, and destination ones outside
                // this texture, are skipped here without a message. Unity logs an error when the
                // source rectangle reads outside the active render target. recalculateMipMaps is
                // ignored.
                if (sy < 0 || sy >= target.height || dy < 0 || dy >= height)
                {
                    continue;
                }
                for (int i = 0; i < w; i++)
                {
                    int sx = sx0 + i;
                    int dx = destX + i;
                    if (sx < 0 || sx >= target.width || dx < 0 || dx >= width)
                    {
                        continue;
                    }
                    WriteAt(dy * width + dx, src[sy * target.width + sx]);
                }
            }
        }

        /// <summary>A view of the texture's raw bytes in its format; writes through it change the texture.</summary>
        public unsafe NativeArray<T> GetRawTextureData<T>() where T : struct
        {
            CheckReadable();
            if (!rawPinned)
            {
                byte[] pinned = GC.AllocateArray<byte>(raw.Length, true);
                Buffer.BlockCopy(raw, 0, pinned, 0, raw.Length);
                raw = pinned;
                rawPinned = true;
            }
            int size = System.Runtime.CompilerServices.Unsafe.SizeOf<T>();
            void* ptr = System.Runtime.CompilerServices.Unsafe.AsPointer(ref System.Runtime.InteropServices.MemoryMarshal.GetArrayDataReference(raw));
            return new NativeArray<T>(ptr, raw.Length / size, Allocator.None);
        }

        public void LoadRawTextureData(IntPtr data, int size)
        {
            if (data == IntPtr.Zero || size < raw.Length)
            {
                throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            System.Runtime.InteropServices.Marshal.Copy(data, raw, 0, raw.Length);
        }

        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            Allocate(width, height, format, hasMipMap);
            return true;
        }

        /// <summary>Decodes a PNG or JPEG into this texture, resizing it: PNG loads as RGBA32, JPEG as RGB24.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            bool isJpeg = data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
            Allocate(image.Width, image.Height, isJpeg ? TextureFormat.RGB24 : TextureFormat.RGBA32, mipmapCount > 1);
            int w = image.Width;
            for (int y = 0; y < image.Height; y++)
            {
                int srcRow = (image.Height - 1 - y) * w * 4;
                for (int x = 0; x < w; x++)
                {
                    int s = srcRow + x * 4;
                    byte[] d = image.Data;
                    WriteAt(y * w + x, new Color(d[s] / 255f, d[s + 1] / 255f, d[s + 2] / 255f, d[s + 3] / 255f));
                }
            }
            readable = !markNonReadable;
            return true;
        }

        private byte[] TopDownRgba()
        {
            Color[] pixels = GetPixels();
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int dstRow = (height - 1 - y) * width * 4;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int d = dstRow + x * 4;
                    data[d] = ToByte(c.r);
                    data[d + 1] = ToByte(c.g);
                    data[d + 2] = ToByte(c.b);
                    data[d + 3] = ToByte(c.a);
                }
            }
            return data;
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(TopDownRgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, Math.Clamp(quality, 1, 100));
                return stream.ToArray();
            }
        }

        internal override Color[] ReadPixelData()
        {
            Color[] result = new Color[width * height];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = ReadAt(i);
            }
            return result;
        }

        internal override void WritePixelData(Color[] pixels)
        {
            for (int i = 0; i < pixels.Length && i < width * height; i++)
            {
                WriteAt(i, pixels[i]);
            }
        }
    }
}
