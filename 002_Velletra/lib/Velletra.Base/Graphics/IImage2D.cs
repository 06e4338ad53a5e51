using Velletra.Base.Math;

namespace Velletra.Base.Graphics
{
    /// <summary>
    /// A 2D image (pixel data in rows, 4 bytes RGBA per pixel unless its producer says otherwise).
    /// </summary>
    public interface IImage2D
    {
        /// <summary>Width (x) and height (y) in pixels.</summary>
        Int2 Resolution { get; }
    }
}
