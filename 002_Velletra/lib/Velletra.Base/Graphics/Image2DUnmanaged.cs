using System;
using Velletra.Base.Math;

namespace Velletra.Base.Graphics
{
    /// <summary>
    /// An image whose pixels live in native memory owned by its producer (a readback buffer, a
    /// video decoder); valid only while the producer keeps it.
    /// </summary>
    public class Image2DUnmanaged : IImage2D
    {
        public Image2DUnmanaged(Int2 resolution, IntPtr imageDataPtr)
        {
            Resolution = resolution;
            ImageDataPtr = imageDataPtr;
        }

        public Int2 Resolution { get; }

        public IntPtr ImageDataPtr { get; }
    }
}
