// Stand-in for UGUI's UnityEngine.UI.ColorBlock (com.unity.ugui).
using System;

namespace UnityEngine.UI
{
    /// <summary>The tint of a Selectable in each selection state, and how long a change fades.</summary>
    [Serializable]
    public struct ColorBlock : IEquatable<ColorBlock>
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_HighlightedColor;
        [SerializeField] private Color m_PressedColor;
        [SerializeField] private Color m_SelectedColor;
        [SerializeField] private Color m_DisabledColor;
        [SerializeField] private float m_ColorMultiplier;
        [SerializeField] private float m_FadeDuration;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }

        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }

        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }

        public Color selectedColor { get { return m_SelectedColor; } set { m_SelectedColor = value; } }

        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }

        public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    m_NormalColor = new Color32(255, 255, 255, 255),
                    m_HighlightedColor = new Color32(245, 245, 245, 255),
                    m_PressedColor = new Color32(200, 200, 200, 255),
                    m_SelectedColor = new Color32(245, 245, 245, 255),
                    m_DisabledColor = new Color32(200, 200, 200, 128),
                    m_ColorMultiplier = 1.0f,
                    m_FadeDuration = 0.1f
                };
            }
        }

        /// <summary>
        /// This stub defines no == or != operators, unlike UGUI's ColorBlock, which defines both
        /// over this member-wise test, so code comparing two blocks here must call Equals.
        /// </summary>
        public bool Equals(ColorBlock other)
        {
            return normalColor == other.normalColor && highlightedColor == other.highlightedColor
                && pressedColor == other.pressedColor && selectedColor == other.selectedColor
                && disabledColor == other.disabledColor && colorMultiplier == other.colorMultiplier
                && fadeDuration == other.fadeDuration;
        }

        public override bool Equals(object obj)
        {
            return obj is ColorBlock && Equals((ColorBlock)obj);
        }

        public override int GetHashCode()
        {
            return normalColor.GetHashCode() ^ (pressedColor.GetHashCode() << 2) ^ (disabledColor.GetHashCode() >> 2);
        }
    }
}
