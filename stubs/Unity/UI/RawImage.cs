// Stand-in for UGUI's UnityEngine.UI.RawImage (com.unity.ugui).
namespace UnityEngine.UI
{
    /// <summary>Shows a texture (as data), the part of it given by uvRect.</summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public override Texture mainTexture
        {
            get
            {
                if (m_Texture != null)
                    return m_Texture;
                // Without its own texture and without a material texture this stub returns null,
                // whereas Unity's RawImage falls back to a built-in white texture.
                return material != null ? material.mainTexture : null;
            }
        }

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value)
                    return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set
            {
                if (m_UVRect == value)
                    return;
                m_UVRect = value;
                SetVerticesDirty();
            }
        }
    }
}
