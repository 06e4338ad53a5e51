// Stand-in for UnityEngine.Cubemap: a six-faced texture, kept as size and format only.
namespace UnityEngine
{
    /// <summary>A cube texture (skyboxes, reflection probes).</summary>
    public sealed class Cubemap : Texture
    {
        public Cubemap(int width, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width;
            base.height = width;
            format = textureFormat;
            SetMipChain(mipChain);
        }

        public TextureFormat format { get; private set; }
    }
}
