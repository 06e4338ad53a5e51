// Stand-in for UnityEngine.Graphics: Blit copies pixels between textures as data (no shader runs).
namespace UnityEngine
{
    /// <summary>Low-level drawing calls; only the texture copies the scripts make.</summary>
    public static class Graphics
    {
        /// <summary>Copies <paramref name="source"/> into <paramref name="dest"/> (null: the screen), scaled to fit; dest becomes active.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            Blit(source, dest, new Vector2(1f, 1f), new Vector2(0f, 0f));
        }

        /// <summary>As Blit, sampling the source at uv * scale + offset (scale (1,-1), offset (0,1) flips vertically).</summary>
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset)
        {
            RenderTexture target = dest != null ? dest : RenderTexture.ScreenBuffer;
            Color[] src = source.ReadPixelData();
            int sw = source.width;
            int sh = source.height;
            int dw = target.width;
            int dh = target.height;
            Color[] dst = new Color[dw * dh];
            if (sw > 0 && sh > 0)
            {
                for (int y = 0; y < dh; y++)
                {
                    float v = ((y + 0.5f) / dh) * scale.y + offset.y;
                    int sy = Mathf.Clamp(Mathf.FloorToInt(v * sh), 0, sh - 1);
                    for (int x = 0; x < dw; x++)
                    {
                        float u = ((x + 0.5f) / dw) * scale.x + offset.x;
                        int sx = Mathf.Clamp(Mathf.FloorToInt(u * sw), 0, sw - 1);
                        dst[y * dw + x] = src[sy * sw + sx];
                    }
                }
            }
            target.WritePixelData(dst);
            RenderTexture.active = dest;
        }
    }
}
