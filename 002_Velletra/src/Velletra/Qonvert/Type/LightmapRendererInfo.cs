using System;
using UnityEngine;

namespace Velletra.Qonvert.Type
{
    /// <summary>
    /// The baked lightmap placement of one renderer, stored with a model: which of the model's
    /// lightmaps the renderer samples and the scale and offset into it.
    /// </summary>
    [Serializable]
    public class LightmapRendererInfo
    {
        public Renderer renderer;
        /// <summary>Index into the model's own lightmaps (not the scene's).</summary>
        public int lightmapIndex;
        /// <summary>Scale (x, y) and offset (z, w) of the renderer's UVs in the lightmap.</summary>
        public Vector4 lightmapOffsetScale;
    }
}
