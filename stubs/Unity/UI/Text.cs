// Stand-in for UGUI's legacy UnityEngine.UI.Text (com.unity.ugui). The text is not drawn; its
// preferred size is measured with the stand-in's plain text metrics.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                var newText = value ?? string.Empty;
                if (m_Text == newText)
                    return;
                m_Text = newText;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                    return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set
            {
                m_Alignment = value;
                SetVerticesDirty();
            }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set
            {
                m_HorizontalOverflow = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set
            {
                m_VerticalOverflow = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>
        /// Gives null when the font or its material is missing. The real Text then falls back to
        /// its own material's texture, or to the Graphic's default white texture.
        /// </summary>
        public override Texture mainTexture
        {
            get { return m_Font != null && m_Font.material != null ? m_Font.material.mainTexture : null; }
        }

        private bool bold
        {
            get { return m_FontStyle == FontStyle.Bold || m_FontStyle == FontStyle.BoldAndItalic; }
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
            // Measured from size, bold and the rich-text flag only. The assigned font and italic
            // style do not change the width here, whereas the real Text measures with the font's
            // glyphs through its text generator.
            get { return TextMetrics.Width(m_Text, m_FontSize, bold, m_RichText); }
        }

        public virtual float flexibleWidth
        {
            get { return -1; }
        }

        public virtual float minHeight
        {
            get { return 0; }
        }

        /// <summary>Height of the lines the text takes at the current width.</summary>
        public virtual float preferredHeight
        {
            get
            {
                bool wrap = m_HorizontalOverflow == HorizontalWrapMode.Wrap;
                int lines = TextMetrics.LineCount(m_Text, m_FontSize, bold, m_RichText, wrap, rectTransform.rect.width);
                return lines * TextMetrics.LineHeight(m_FontSize, m_LineSpacing);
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
