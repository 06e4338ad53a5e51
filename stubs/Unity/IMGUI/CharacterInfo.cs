// Stand-in for Unity's UnityEngine.CharacterInfo (TextRenderingModule): one glyph's metrics.
namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;

        /// <summary>Horizontal distance to the next glyph's origin, in pixels.</summary>
        public int advance { get; set; }

        public int glyphWidth { get; set; }

        public int glyphHeight { get; set; }
    }
}
