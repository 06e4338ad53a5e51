using System;

namespace Velletra.Base.Graphics
{
    /// <summary>
    /// Something that reads rendered images back from the GPU and hands them out.
    /// </summary>
    public interface ITextureReadback
    {
        /// <summary>Called with each image read back.</summary>
        Action<IImage2D> ImageRead { get; set; }
    }
}
