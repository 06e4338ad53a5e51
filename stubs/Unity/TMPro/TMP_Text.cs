// Stand-in for TextMesh Pro's TMPro.TMP_Text (com.unity.ugui 2.x). The text is not shaped or drawn:
// sizes come from the stand-in's plain text metrics, which is what layout and the callers read.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_fontMaterial;
        [SerializeField] protected float m_fontSize = 36;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected bool m_isRichText = true;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                var newText = value ?? string.Empty;
                if (m_text == newText)
                    return;
                m_text = newText;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set
            {
                if (m_fontAsset == value)
                    return;
                m_fontAsset = value;
                SetAllDirty();
            }
        }

        /// <summary>This text's own material, made from the font's material on first use.</summary>
        public virtual Material fontMaterial
        {
            get
            {
                if (m_fontMaterial == null)
                {
                    var source = m_fontAsset != null && m_fontAsset.material != null ? m_fontAsset.material : defaultMaterial;
                    m_fontMaterial = new Material(source);
                }
                return m_fontMaterial;
            }
            set
            {
                m_fontMaterial = value;
                SetMaterialDirty();
            }
        }

        public override Material materialForRendering
        {
            get
            {
                if (m_fontMaterial != null)
                    return m_fontMaterial;
                return m_fontAsset != null && m_fontAsset.material != null ? m_fontAsset.material : base.materialForRendering;
            }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set
            {
                if (m_fontSize == value)
                    return;
                m_fontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public FontStyles fontStyle
        {
            get { return m_fontStyle; }
            set
            {
                if (m_fontStyle == value)
                    return;
                m_fontStyle = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set
            {
                m_textAlignment = value;
                SetVerticesDirty();
            }
        }

        public bool enableWordWrapping
        {
            get { return m_enableWordWrapping; }
            set
            {
                m_enableWordWrapping = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextOverflowModes overflowMode
        {
            get { return m_overflowMode; }
            set
            {
                m_overflowMode = value;
                SetVerticesDirty();
            }
        }

        public bool richText
        {
            get { return m_isRichText; }
            set
            {
                m_isRichText = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        private bool bold
        {
            get { return (m_fontStyle & FontStyles.Bold) != 0; }
        }

        private float MeasureWidth(string value)
        {
            return TextMetrics.Width(value, m_fontSize, bold, m_isRichText);
        }

        private float MeasureHeight(string value)
        {
            int lines = TextMetrics.LineCount(value, m_fontSize, bold, m_isRichText, m_enableWordWrapping, rectTransform.rect.width);
            return lines * TextMetrics.LineHeight(m_fontSize, 1f);
        }

        /// <summary>The width the text needs with each paragraph on one line.</summary>
        public virtual float preferredWidth
        {
            get { return MeasureWidth(m_text); }
        }

        /// <summary>The height the text needs when wrapped at the current width.</summary>
        public virtual float preferredHeight
        {
            get { return MeasureHeight(m_text); }
        }

        /// <summary>True when the text needs more room than its rect (wider without wrapping, or taller).</summary>
        public bool isTextOverflowing
        {
            get
            {
                if (string.IsNullOrEmpty(m_text))
                    return false;
                var rect = rectTransform.rect;
                if (!m_enableWordWrapping && MeasureWidth(m_text) > rect.width + 0.01f)
                    return true;
                return MeasureHeight(m_text) > rect.height + 0.01f;
            }
        }

        /// <summary>The local-space box the text covers, placed in the rect by the alignment.</summary>
        public Bounds textBounds
        {
            get
            {
                var rect = rectTransform.rect;
                float width = MeasureWidth(m_text);
                if (m_enableWordWrapping)
                    width = Mathf.Min(width, rect.width);
                float height = MeasureHeight(m_text);
                int horizontal = (int)m_textAlignment & 0xFF;
                int vertical = (int)m_textAlignment & 0xFF00;
                float x = horizontal == (int)HorizontalAlignmentOptions.Right ? rect.xMax - width / 2
                    : horizontal == (int)HorizontalAlignmentOptions.Left ? rect.xMin + width / 2
                    : rect.center.x;
                float y = vertical == (int)VerticalAlignmentOptions.Top ? rect.yMax - height / 2
                    : vertical == (int)VerticalAlignmentOptions.Bottom ? rect.yMin + height / 2
                    : rect.center.y;
                return new Bounds(new Vector3(x, y, 0), new Vector3(width, height, 0));
            }
        }

        /// <summary>Lays out the given text and returns its info (the component's text is not changed).</summary>
        public TMP_TextInfo GetTextInfo(string value)
        {
            var info = new TMP_TextInfo(this);
            FillTextInfo(info, value ?? string.Empty);
            return info;
        }

        private void FillTextInfo(TMP_TextInfo info, string value)
        {
            info.Clear();
            info.textComponent = this;
            bool inWord = false;
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                // Every span from '<' to the next '>' is skipped here as a tag. TextMesh Pro skips
                // only tags it recognises and shows unknown ones as visible characters, so counts
                // differ for text such as "a <foo> b".
                if (m_isRichText && c == '<')
                {
                    int close = value.IndexOf('>', i);
                    if (close > i)
                    {
                        i = close;
                        continue;
                    }
                }
                info.characterCount++;
                if (char.IsWhiteSpace(c))
                {
                    if (c == ' ')
                        info.spaceCount++;
                    inWord = false;
                }
                else if (!inWord)
                {
                    info.wordCount++;
                    inWord = true;
                }
            }
            info.lineCount = TextMetrics.LineCount(value, m_fontSize, bold, m_isRichText, m_enableWordWrapping, rectTransform.rect.width);
        }
    }
}
