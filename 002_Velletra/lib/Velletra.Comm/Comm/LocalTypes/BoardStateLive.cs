using System;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Which state of a board (page, frame) a 2D annotation belongs to. Equal states show the same
    /// annotations.
    /// </summary>
    public abstract class BoardStateLive : IEquatable<BoardStateLive>
    {
        public abstract BoardState ToPb();

        public static BoardStateLive FromPb(BoardState pb)
        {
            switch (pb?.StateCase)
            {
                case BoardState.StateOneofCase.Frame: return new BoardStateFrame(pb.Frame);
                case BoardState.StateOneofCase.Start: return new BoardStateStart(pb.Start);
                default: return null;
            }
        }

        public abstract bool Equals(BoardStateLive other);

        public override bool Equals(object obj) => Equals(obj as BoardStateLive);

        public abstract override int GetHashCode();
    }
}
