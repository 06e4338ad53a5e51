// Stand-in for TextMesh Pro's TMPro.TMP_TextInfo: counts of the laid-out text (no glyph data).
namespace TMPro
{
    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int spaceCount;
        public int wordCount;
        public int lineCount;

        public TMP_TextInfo()
        {
        }

        public TMP_TextInfo(TMP_Text textComponent)
        {
            this.textComponent = textComponent;
        }

        public void Clear()
        {
            characterCount = 0;
            spaceCount = 0;
            wordCount = 0;
            lineCount = 0;
        }
    }
}
