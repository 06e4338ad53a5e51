/*
 * Supplies a material node's preview as a texture. Fetch renders a fresh texture from the material
 * through the shared renderer into liveAsset, and Flush clears liveAsset and destroys that
 * texture.
 */
using UnityEngine;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.EngineConnector.UnityServices;

namespace Velletra.EngineConnector.LiveUnityManagement
{
    /// <summary>
    /// The preview of a material node, rendered while someone requests it.
    /// </summary>
    public class MaterialThumbnailContext : AThumbnailPropertyContext<Texture>
    {
        readonly UnityMaterialImplementation material;
        readonly ThumbnailRenderer renderer;

        public MaterialThumbnailContext(UnityMaterialImplementation material, ThumbnailRenderer renderer)
        {
            this.material = material;
            this.renderer = renderer;
        }

        protected override void Fetch()
        {
            // Each fetch creates a new Texture2D, and that texture is only freed in Flush.
            liveAsset.Value = renderer.RenderMaterial(material.Material);
        }

        protected override void Flush()
        {
            // The value is cleared before the texture is destroyed, so liveAsset never holds a
            // destroyed texture.
            var t = liveAsset.Value;
            liveAsset.Value = null;
            if (t != null)
                Object.Destroy(t);
        }
    }
}
