using UnityEngine;

namespace Velletra.Base.Graphics
{
    /// <summary>
    /// Reads back what a camera rendered and hands the images out through
    /// <see cref="ITextureReadback.ImageRead"/>.
    /// </summary>
    public interface ICameraReadback : ITextureReadback
    {
        /// <summary>How many rendered frames are still waiting to be read back.</summary>
        int ReadbackQueueLength { get; }

        /// <summary>Called after the camera has rendered a frame that is to be read back.</summary>
        void NotifyCameraRendered(Camera cam);

        /// <summary>Stops reading back and frees what the readbacks held.</summary>
        void Shutdown();
    }
}
