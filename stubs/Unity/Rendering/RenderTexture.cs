// Stand-in for UnityEngine.RenderTexture: a render target whose pixels are kept as data (cleared by cameras, filled by blits).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A texture that cameras and Graphics.Blit write to; RenderTexture.active is what ReadPixels reads.</summary>
    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> TemporaryPool = new List<RenderTexture>();
        private static RenderTexture screenBuffer;

        private Color[] pixels;
        private bool created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            base.width = width;
            base.height = height;
            this.depth = depth;
            this.format = format;
        }

        /// <summary>The render target that ReadPixels reads and Blit to null writes; null means the screen.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>The screen's back buffer, sized to the screen.</summary>
        internal static RenderTexture ScreenBuffer
        {
            get
            {
                if (screenBuffer == null || screenBuffer.width != Screen.width || screenBuffer.height != Screen.height)
                {
                    screenBuffer = new RenderTexture(Screen.width, Screen.height, 24);
                    screenBuffer.name = "Screen";
                }
                return screenBuffer;
            }
        }

        public override int width
        {
            get { return base.width; }
            set
            {
                CheckNotCreated();
                base.width = value;
            }
        }

        public override int height
        {
            get { return base.height; }
            set
            {
                CheckNotCreated();
                base.height = value;
            }
        }

        public int depth { get; set; }

        public RenderTextureFormat format { get; set; }

        public int antiAliasing { get; set; } = 1;

        public bool autoGenerateMips { get; set; } = true;

        private void CheckNotCreated()
        {
            if (created)
            {
                throw new InvalidOperationException("Setting the size of an already created RenderTexture is not supported; call Release first.");
            }
        }

        public bool Create()
        {
            if (!created)
            {
                pixels = new Color[width * height];
                created = true;
            }
            return true;
        }

        public void Release()
        {
            pixels = null;
            created = false;
        }

        /// <summary>Marks the contents as not needed; the next write starts from cleared pixels.</summary>
        public void DiscardContents()
        {
            if (created)
            {
                pixels = new Color[width * height];
            }
        }

        /// <summary>A render texture from the pool of released temporaries of the same size and format, or a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
        {
            for (int i = 0; i < TemporaryPool.Count; i++)
            {
                RenderTexture rt = TemporaryPool[i];
                if (rt != null && rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format && rt.antiAliasing == antiAliasing)
                {
                    TemporaryPool.RemoveAt(i);
                    return rt;
                }
            }
            RenderTexture created = new RenderTexture(width, height, depthBuffer, format, readWrite);
            created.antiAliasing = antiAliasing;
            created.name = "TempBuffer " + width + "x" + height;
            created.Create();
            return created;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !TemporaryPool.Contains(temp))
            {
                TemporaryPool.Add(temp);
            }
        }

        /// <summary>Fills the whole target with one colour, as a camera's clear does.</summary>
        internal void Clear(Color color)
        {
            Create();
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }
        }

        internal override Color[] ReadPixelData()
        {
            Create();
            return (Color[])pixels.Clone();
        }

        internal override void WritePixelData(Color[] source)
        {
            Create();
            Array.Copy(source, pixels, Math.Min(source.Length, pixels.Length));
        }
    }
}
