// Stand-in for Unity's UnityEngine.Font (TextRenderingModule). Glyphs are not rasterised: metrics
// come from the stand-in's plain proportional text measure.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }

        /// <summary>Size the font was imported at; 0 means dynamic sizing.</summary>
        public int fontSize { get; set; }

        public Material material { get; set; }

        /// <summary>Metrics of a printable character at the given size; false for control characters.</summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            info = new CharacterInfo();
            if (char.IsControl(ch))
                return false;
            if (size <= 0)
                size = fontSize > 0 ? fontSize : 14;
            bool bold = style == FontStyle.Bold || style == FontStyle.BoldAndItalic;
            float advance = UI.TextMetrics.Advance(ch, bold) * size;
            info.index = ch;
            info.size = size;
            info.style = style;
            info.advance = Mathf.RoundToInt(advance);
            info.glyphWidth = ch == ' ' ? 0 : Mathf.RoundToInt(advance * 0.9f);
            info.glyphHeight = ch == ' ' ? 0 : size;
            return true;
        }
    }
}
