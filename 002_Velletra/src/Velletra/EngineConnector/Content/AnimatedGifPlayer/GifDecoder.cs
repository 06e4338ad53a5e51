using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Velletra.EngineConnector.Content.AnimatedGifPlayer
{
    /// <summary>
    /// Decodes a GIF (all its frames, composed) with StbImageSharp into Unity pixel rows.
    /// </summary>
    public class GifDecoder
    {
        public class Frame
        {
            /// <summary>Rows bottom-up, as Texture2D takes them.</summary>
            public Color32[] Pixels;
            public int DelayMs;
        }

        readonly bool keepFrames;
        int width, height;

        /// <param name="keepFrames">Keep the decoded frames (else only the size is kept).</param>
        public GifDecoder(bool keepFrames)
        {
            this.keepFrames = keepFrames;
        }

        public List<Frame> Frames { get; } = new List<Frame>();

        public int GetFrameWidth() => width;

        public int GetFrameHeight() => height;

        public int GetFrameCount() => Frames.Count;

        /// <summary>Decodes the stream from its current position; a stream that is no GIF leaves the size at 0.</summary>
        public void Read(Stream stream)
        {
            Frames.Clear();
            width = height = 0;
            try
            {
                foreach (var f in StbImageSharp.ImageResult.AnimatedGifFramesFromStream(stream, StbImageSharp.ColorComponents.RedGreenBlueAlpha))
                {
                    width = f.Width;
                    height = f.Height;
                    if (!keepFrames)
                        break;
                    var px = new Color32[f.Width * f.Height];
                    for (int y = 0; y < f.Height; y++)
                    {
                        int src = (f.Height - 1 - y) * f.Width * 4;
                        for (int x = 0; x < f.Width; x++, src += 4)
                            px[y * f.Width + x] = new Color32(f.Data[src], f.Data[src + 1], f.Data[src + 2], f.Data[src + 3]);
                    }
                    Frames.Add(new Frame { Pixels = px, DelayMs = f.DelayInMs > 0 ? f.DelayInMs : 100 });
                }
            }
            catch (System.Exception e) when (!(e is System.OutOfMemoryException))
            {
                Debug.LogWarning("GIF decoding stopped: " + e.Message);
                if (Frames.Count == 0)
                    width = height = 0;
            }
        }
    }
}
