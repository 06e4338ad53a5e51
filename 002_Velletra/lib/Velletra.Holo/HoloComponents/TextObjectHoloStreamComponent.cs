using Velletra.Base.Math;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A text label shown in the room. The enums keep the member order of Unity's TextAnchor,
    /// HorizontalWrapMode and VerticalWrapMode, so they convert by cast.
    /// </summary>
    public class TextObjectHoloStreamComponent : HoloStreamComponent
    {
        public enum TextAlignmentData
        {
            UpperLeft,
            UpperCenter,
            UpperRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            LowerLeft,
            LowerCenter,
            LowerRight
        }

        public enum HorizontalOverflowData
        {
            Wrap,
            Overflow
        }

        public enum VerticalOverflowData
        {
            Truncate,
            Overflow
        }

        public string Text;
        public int FontSize = 14;
        public Color4F Color = new Color4F(1f, 1f, 1f, 1f);
        public TextAlignmentData Alignment = TextAlignmentData.MiddleCenter;
        public HorizontalOverflowData HorizontalOverflow;
        public VerticalOverflowData VerticalOverflow;
        public float TextAreaWidth;
        public float TextAreaHeight;
    }
}
