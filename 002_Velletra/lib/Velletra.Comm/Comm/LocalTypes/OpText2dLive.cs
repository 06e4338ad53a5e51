/*
 * Describes text written on a board: ids, board state, colour, text, language, size and start
 * point. ToPb and FromPb map it to OpText2d, and WriteTo places that message in an Operation.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A text written on a board.
    /// </summary>
    public class OpText2dLive : OpCreate2dAnnotationLive
    {
        public OpText2dLive(PropertyId contextualId, PropertyId objectContextPath, BoardStateLive boardState, Color4F color, string text, string language, float size)
            : base(contextualId, objectContextPath, boardState)
        {
            Color = color;
            Text = text;
            Language = language;
            Size = size;
        }

        public Color4F Color { get; set; }

        public string Text { get; set; }

        /// <summary>The language the text is written in; empty when not known.</summary>
        public string Language { get; set; }

        public float Size { get; set; }

        /// <summary>Where on the board the text starts, in board units.</summary>
        public Float2 Point { get; set; }

        public OpText2d ToPb()
        {
            // Protobuf string fields reject null, so a null text or language is sent as an empty
            // string.
            return new OpText2d
            {
                ContextualId = LiveIds.ToPb(ContextualId),
                ObjectContextPath = LiveIds.ToPb(ObjectContextPath),
                BoardState = BoardState?.ToPb(),
                Color = Color.ToPb(),
                Text = Text ?? "",
                Language = Language ?? "",
                Size = Size,
                Point = Point.ToPb(),
            };
        }

        public static OpText2dLive FromPb(OpText2d pb)
        {
            // Text and language come back exactly as sent, so a null given to ToPb returns as an
            // empty string. Point is not a constructor argument and is set afterwards.
            return new OpText2dLive(LiveIds.FromPb(pb.ContextualId), LiveIds.FromPb(pb.ObjectContextPath), BoardStateLive.FromPb(pb.BoardState),
                pb.Color.FromPb(), pb.Text, pb.Language, pb.Size)
            {
                Point = pb.Point.FromPb(),
            };
        }

        /// <summary>
        /// Setting Text2D selects that case of the operation's oneof, replacing any case set
        /// before.
        /// </summary>
        protected override void WriteTo(Operation op) => op.Text2D = ToPb();
    }
}
