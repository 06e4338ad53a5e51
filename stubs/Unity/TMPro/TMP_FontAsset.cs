// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset: a font made usable by TMP text (no atlas is built).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        /// <summary>The material TMP text uses by default with this font.</summary>
        public Material material { get; set; }
    }
}
