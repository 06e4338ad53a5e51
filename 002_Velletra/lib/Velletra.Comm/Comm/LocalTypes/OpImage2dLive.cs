/*
 * Describes an image placed on a board as an operation: its ids, board state, content, centre
 * point, height and rotation. ToPb and FromPb map these field by field to OpImage2d, and WriteTo
 * puts that message into an Operation.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// An image placed on a board.
    /// </summary>
    public class OpImage2dLive : OpCreate2dAnnotationLive
    {
        public OpImage2dLive(PropertyId contextualId, PropertyId objectContextPath, BoardStateLive boardState, ContentTypeLive image)
            : base(contextualId, objectContextPath, boardState)
        {
            Image = image;
        }

        /// <summary>The image content, or a progress placeholder while it uploads.</summary>
        public ContentTypeLive Image { get; set; }

        /// <summary>The image's centre on the board, in board units.</summary>
        public Float2 Point { get; set; }

        public float Height { get; set; }

        /// <summary>Degrees.</summary>
        public float Rotation { get; set; }

        /// <summary>
        /// A null board state or image leaves that field unset in the message.
        /// </summary>
        public OpImage2d ToPb()
        {
            return new OpImage2d
            {
                ContextualId = LiveIds.ToPb(ContextualId),
                ObjectContextPath = LiveIds.ToPb(ObjectContextPath),
                BoardState = BoardState?.ToPb(),
                Image = Image?.ToPb(),
                Point = Point.ToPb(),
                Height = Height,
                Rotation = Rotation,
            };
        }

        public static OpImage2dLive FromPb(OpImage2d pb)
        {
            // Board state and image each go through their own FromPb; ContentTypeLive.FromPb gives
            // null for a missing image. Point, Height and Rotation are not constructor arguments,
            // so they are set afterwards.
            return new OpImage2dLive(LiveIds.FromPb(pb.ContextualId), LiveIds.FromPb(pb.ObjectContextPath), BoardStateLive.FromPb(pb.BoardState), ContentTypeLive.FromPb(pb.Image))
            {
                Point = pb.Point.FromPb(),
                Height = pb.Height,
                Rotation = pb.Rotation,
            };
        }

        /// <summary>
        /// Setting Image2D selects that case of the operation's oneof, replacing whichever case was
        /// set before.
        /// </summary>
        protected override void WriteTo(Operation op) => op.Image2D = ToPb();
    }
}
