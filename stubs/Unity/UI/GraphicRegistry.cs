// Stand-in for UGUI's UnityEngine.UI.GraphicRegistry (com.unity.ugui).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// The enabled graphics of each canvas, in registration order. A graphic registers while it is
    /// enabled; the lists are checked against each graphic's current canvas when asked, so a graphic
    /// moved to another canvas is reported under the canvas it is on now.
    /// </summary>
    public class GraphicRegistry
    {
        private static GraphicRegistry s_Instance;

        private readonly List<Graphic> m_Graphics = new List<Graphic>();
        private readonly Dictionary<Canvas, List<Graphic>> m_ByCanvas = new Dictionary<Canvas, List<Graphic>>();
        private int m_SortedFrame = -1;

        protected GraphicRegistry()
        {
        }

        public static GraphicRegistry instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new GraphicRegistry();
                return s_Instance;
            }
        }

        public static void RegisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            // Kept even without a canvas yet: the canvas is looked up when the list is asked for.
            if (graphic == null)
                return;
            if (!instance.m_Graphics.Contains(graphic))
                instance.m_Graphics.Add(graphic);
            instance.m_SortedFrame = -1;
        }

        public static void UnregisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            instance.m_Graphics.Remove(graphic);
            instance.m_SortedFrame = -1;
        }

        public static IList<Graphic> GetGraphicsForCanvas(Canvas canvas)
        {
            if (canvas == null)
                return new List<Graphic>();
            instance.SortByCanvas();
            List<Graphic> graphics;
            return instance.m_ByCanvas.TryGetValue(canvas, out graphics) ? graphics.AsReadOnly() : (IList<Graphic>)new List<Graphic>();
        }

        /// <summary>Groups the graphics by the canvas they are on; redone each frame and after (un)registering.</summary>
        private void SortByCanvas()
        {
            if (m_SortedFrame == Time.frameCount)
                return;
            m_SortedFrame = Time.frameCount;
            m_ByCanvas.Clear();
            m_Graphics.RemoveAll(g => g == null);
            foreach (var graphic in m_Graphics)
            {
                if (!graphic.isActiveAndEnabled)
                    continue;
                var c = graphic.canvas;
                if (c == null)
                    continue;
                List<Graphic> list;
                if (!m_ByCanvas.TryGetValue(c, out list))
                    m_ByCanvas[c] = list = new List<Graphic>();
                list.Add(graphic);
            }
        }

        /// <summary>The graphics of the canvas that take raycasts.</summary>
        public static IList<Graphic> GetRaycastableGraphicsForCanvas(Canvas canvas)
        {
            var result = new List<Graphic>();
            foreach (var graphic in GetGraphicsForCanvas(canvas))
            {
                if (graphic.raycastTarget)
                    result.Add(graphic);
            }
            return result;
        }
    }
}
