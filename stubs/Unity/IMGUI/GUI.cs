// Stand-in for Unity's UnityEngine.GUI (IMGUIModule). Nothing is drawn; the calls made during the
// current OnGUI pass are kept so a host or test can see what would show.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>One label drawn during this frame's GUI pass.</summary>
        internal struct DrawnLabel
        {
            public Rect position;
            public string text;
            public GUIStyle style;
        }

        private static readonly List<DrawnLabel> s_Labels = new List<DrawnLabel>();
        private static int s_Frame = -1;

        /// <summary>The labels drawn so far this frame.</summary>
        internal static IList<DrawnLabel> labelsThisFrame
        {
            get
            {
                ResetIfNewFrame();
                return s_Labels.AsReadOnly();
            }
        }

        private static void ResetIfNewFrame()
        {
            if (s_Frame == Time.frameCount)
                return;
            s_Frame = Time.frameCount;
            s_Labels.Clear();
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            ResetIfNewFrame();
            s_Labels.Add(new DrawnLabel { position = position, text = text, style = style });
        }
    }
}
