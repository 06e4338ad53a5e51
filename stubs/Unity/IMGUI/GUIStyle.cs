// Stand-in for Unity's UnityEngine.GUIStyle and GUIStyleState (IMGUIModule): style settings kept as
// data, since immediate-mode GUI is not drawn.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public sealed class GUIStyle
    {
        public GUIStyle()
        {
        }

        public int fontSize { get; set; }

        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
}
