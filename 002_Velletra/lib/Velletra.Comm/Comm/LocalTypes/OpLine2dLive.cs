/*
 * Describes a stroke drawn on a board: ids, board state, colour, width and an ordered list of
 * points. ToPb and FromPb map it to OpLine2d, and WriteTo places that message in an Operation.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A stroke drawn on a board.
    /// </summary>
    public class OpLine2dLive : OpCreate2dAnnotationLive
    {
        public OpLine2dLive(PropertyId contextualId, PropertyId objectContextPath, BoardStateLive boardState, Color4F color, float width)
            : base(contextualId, objectContextPath, boardState)
        {
            Color = color;
            Width = width;
        }

        public Color4F Color { get; set; }

        public float Width { get; set; }

        /// <summary>The stroke's points in board units, in drawing order.</summary>
        public List<Float2> Points { get; set; } = new List<Float2>();

        public OpLine2d ToPb()
        {
            var pb = new OpLine2d
            {
                ContextualId = LiveIds.ToPb(ContextualId),
                ObjectContextPath = LiveIds.ToPb(ObjectContextPath),
                BoardState = BoardState?.ToPb(),
                Color = Color.ToPb(),
                Width = Width,
            };
            // The message's repeated field always exists and can only be filled. A null Points
            // list therefore gives a stroke with no points instead of failing.
            if (Points != null)
                pb.Points.AddRange(Points.Select(p => p.ToPb()));
            return pb;
        }

        public static OpLine2dLive FromPb(OpLine2d pb)
        {
            // Points always comes back as a new list, empty when the message has none, never null.
            return new OpLine2dLive(LiveIds.FromPb(pb.ContextualId), LiveIds.FromPb(pb.ObjectContextPath), BoardStateLive.FromPb(pb.BoardState), pb.Color.FromPb(), pb.Width)
            {
                Points = pb.Points.Select(p => p.FromPb()).ToList(),
            };
        }

        /// <summary>
        /// Setting Line2D selects that case of the operation's oneof, replacing any case set
        /// before.
        /// </summary>
        protected override void WriteTo(Operation op) => op.Line2D = ToPb();
    }
}
