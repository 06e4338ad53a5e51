// Stand-in for Unity's UnityEngine.RectOffset: padding on four sides (layout groups, GUIStyle).
namespace UnityEngine
{
    public class RectOffset
    {
        public RectOffset()
        {
        }

        public int left { get; set; }

        public int right { get; set; }

        public int top { get; set; }

        public int bottom { get; set; }

        public int horizontal
        {
            get { return left + right; }
        }

        public int vertical
        {
            get { return top + bottom; }
        }

        public override string ToString()
        {
            return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom);
        }
    }
}
