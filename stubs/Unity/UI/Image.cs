// Stand-in for UGUI's UnityEngine.UI.Image (com.unity.ugui).
namespace UnityEngine.UI
{
    /// <summary>Shows a sprite (as data); its preferred size is the sprite's size in canvas units.</summary>
    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1.0f;

        private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value)
                    return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        /// <summary>Shown instead of sprite while set (Selectable sprite swaps use it).</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set
            {
                if (m_OverrideSprite == value)
                    return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                SetVerticesDirty();
            }
        }

        /// <summary>How much of a Filled image shows, 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                m_FillAmount = Mathf.Clamp01(value);
                SetVerticesDirty();
            }
        }

        public override Texture mainTexture
        {
            get
            {
                var active = overrideSprite;
                if (active != null)
                    return active.texture;
                // With no active sprite and no material texture this stub returns null, whereas
                // Unity's Image falls back to a built-in white texture.
                return material != null ? material.mainTexture : null;
            }
        }

        /// <summary>Sprite pixels per canvas unit (sprite ppu over the canvas reference ppu).</summary>
        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = 100;
                var active = overrideSprite;
                if (active != null)
                    spritePixelsPerUnit = active.pixelsPerUnit;
                float referencePixelsPerUnit = 100;
                var c = canvas;
                if (c != null)
                    referencePixelsPerUnit = c.referencePixelsPerUnit;
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth
        {
            get { return 0; }
        }

        public virtual float preferredWidth
        {
            get
            {
                var active = overrideSprite;
                // This stub uses the full sprite rect for every image type, while Unity uses the
                // sprite's border-based minimum size for Sliced and Tiled images; preferredHeight
                // below follows the same rule.
                return active == null ? 0 : active.rect.size.x / pixelsPerUnit;
            }
        }

        public virtual float flexibleWidth
        {
            get { return -1; }
        }

        public virtual float minHeight
        {
            get { return 0; }
        }

        public virtual float preferredHeight
        {
            get
            {
                var active = overrideSprite;
                return active == null ? 0 : active.rect.size.y / pixelsPerUnit;
            }
        }

        public virtual float flexibleHeight
        {
            get { return -1; }
        }

        public virtual int layoutPriority
        {
            get { return 0; }
        }
    }
}
