/*
 * Marks a board state by frame number. Two frames are equal when their numbers match.
 */
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>One frame (page) of a board.</summary>
    public sealed class BoardStateFrame : BoardStateLive
    {
        public BoardStateFrame(int frame)
        {
            Frame = frame;
        }

        public int Frame { get; }

        public override BoardState ToPb() => new BoardState { Frame = Frame };

        public override bool Equals(BoardStateLive other) => other is BoardStateFrame f && f.Frame == Frame;

        /// <summary>
        /// Equal frames always hash alike, as Equals needs; frame 3 hashes to 6.
        /// </summary>
        public override int GetHashCode() => Frame * 2;

        public override string ToString() => $"Frame {Frame}";
    }
}
