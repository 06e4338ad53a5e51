// Stand-in for Unity's UnityEngine.GUIStyle and GUIStyleState (IMGUIModule): style settings kept as
// data, since immediate-mode GUI is not drawn.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;

        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle()
        {
        }

        public string name { get; set; } = string.Empty;

        public Font font { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        public bool wordWrap { get; set; }

        public bool richText { get; set; } = true;

        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
}
