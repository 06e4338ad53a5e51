/*
 * Derives a width-and-height setting from a texture setting, using ifNull when no usable texture
 * exists. Each overload initializes a CachedValueTranslatingSetting with the source and a
 * conversion lambda.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Assets.SceneControllers
{
    public static class TextureSettingExtensions
    {
        public static IReadonlySetting<Vector2> SizeOfTextureSetting(this IReadonlySetting<TextureWithUVs> intex, Vector2 ifNull)
        {
            var v = new CachedValueTranslatingSetting<TextureWithUVs, Vector2>();
            v.Initialize(intex, (tex) =>
            {
                // A null tex makes the whole expression null, and != false counts null like true,
                // so that case also returns ifNull.
                if (tex?.Texture.NullOrDestroyed() != false)
                    return ifNull;

                return new Vector2(tex.Texture.width, tex.Texture.height);
            });

            return v;
        }
        
        public static IReadonlySetting<Vector2> SizeOfTextureSetting(this IReadonlySetting<Texture> intex, Vector2 ifNull)
        {
            var v = new CachedValueTranslatingSetting<Texture, Vector2>();
            v.Initialize(intex, (tex) => { return tex.NullOrDestroyed() ? ifNull : new Vector2(tex.width, tex.height); });

            return v;
        }


    }
}
