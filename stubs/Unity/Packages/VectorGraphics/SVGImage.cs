// Stand-in for Unity.VectorGraphics.SVGImage (com.unity.vectorgraphics): a UI graphic that shows a sprite made
// from an SVG; here it keeps the sprite and hands its texture to the canvas like an Image.
using UnityEngine;
using UnityEngine.UI;

namespace Unity.VectorGraphics
{
    /// <summary>A UI graphic showing a vector sprite.</summary>
    public class SVGImage : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite != value)
                {
                    m_Sprite = value;
                    SetAllDirty();
                }
            }
        }

        public override Texture mainTexture
        {
            get { return m_Sprite != null ? m_Sprite.texture : base.mainTexture; }
        }
    }
}
