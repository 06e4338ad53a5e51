using UnityEngine;

namespace Velletra.Base.Graphics
{
    /// <summary>
    /// Reads the rendered screen back at a chosen height and hands the images out through
    /// <see cref="ITextureReadback.ImageRead"/>.
    /// </summary>
    public interface IScreenReadback : ITextureReadback
    {
        /// <summary>How many captures are still waiting to be read back.</summary>
        int ReadbackQueueLength { get; }

        /// <summary>Sets the height, in pixels, of the images read back; the width follows the screen's aspect.</summary>
        void SetTargetHeight(int px);

        /// <summary>Captures the current screen and returns the texture it was captured into.</summary>
        Texture DoCapture();

        /// <summary>Stops reading back and frees what the captures held.</summary>
        void Shutdown();
    }
}
