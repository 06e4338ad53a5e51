using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Creates an annotation on a board (a 2D surface), shown on the board states it belongs to.
    /// </summary>
    public abstract class OpCreate2dAnnotationLive : OpCreateNewThingLive
    {
        protected OpCreate2dAnnotationLive(PropertyId contextualId, PropertyId objectContextPath, BoardStateLive boardState)
            : base(contextualId, objectContextPath)
        {
            BoardState = boardState;
        }

        public BoardStateLive BoardState { get; set; }
    }
}
