/*
 * Produces a flat 64×64 preview on the CPU. It takes the first colour key the material has and the
 * first texture key that holds a Texture2D, and multiplies them per pixel. The renderer keeps no
 * state between calls, and each call returns a new texture.
 */
using UnityEngine;

namespace Velletra.EngineConnector.LiveUnityManagement
{
    /// <summary>
    /// Makes preview images of materials. Nothing is drawn on this engine, so a preview is the
    /// material's base colour with its base texture, if any, laid over it.
    /// </summary>
    public class ThumbnailRenderer
    {
        public const int Size = 64;

        public static ThumbnailRenderer Instance { get; } = new ThumbnailRenderer();

        /// <summary>
        /// Order matters because the first key found wins: a material with both _BaseColor and
        /// _Color uses _BaseColor. A null material, or one with none of these keys, gives white.
        /// </summary>
        static readonly string[] ColorKeys = { "_BaseColor", "_Color", "_TintColor" };
        static readonly string[] TextureKeys = { "_BaseMap", "_MainTex" };

        public Texture2D RenderMaterial(Material material)
        {
            var tex = new Texture2D(Size, Size, TextureFormat.RGBA32, false) { name = "Thumbnail " + material?.name };
            var color = Color.white;
            Texture2D map = null;
            if (material != null)
            {
                foreach (var k in ColorKeys)
                {
                    if (material.HasProperty(k))
                    {
                        color = material.GetColor(k);
                        break;
                    }
                }
                foreach (var k in TextureKeys)
                {
                    // Textures that are not Texture2D are skipped, and the search moves on to the
                    // next key.
                    if (material.HasProperty(k) && material.GetTexture(k) is Texture2D t)
                    {
                        map = t;
                        break;
                    }
                }
            }
            var px = new Color[Size * Size];
            for (int y = 0; y < Size; y++)
            {
                for (int x = 0; x < Size; x++)
                {
                    var c = color;
                    if (map != null && map.width > 0 && map.height > 0)
                        c *= map.GetPixel(x * map.width / Size, y * map.height / Size);
                    // Row-major order, the layout SetPixels takes.
                    px[y * Size + x] = c;
                }
            }
            tex.SetPixels(px);
            // Uploads the pixels; without Apply the texture would not show them.
            tex.Apply();
            return tex;
        }
    }
}
