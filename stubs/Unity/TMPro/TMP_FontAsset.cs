// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset: a font made usable by TMP text (no atlas is built).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        /// <summary>The font the asset was made from.</summary>
        public Font sourceFontFile { get; private set; }

        /// <summary>The material TMP text uses by default with this font.</summary>
        public Material material { get; set; }

        public static TMP_FontAsset CreateFontAsset(Font font)
        {
            var asset = CreateInstance<TMP_FontAsset>();
            asset.name = font != null ? font.name : "Font Asset";
            asset.sourceFontFile = font;
            return asset;
        }
    }
}
