using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>A board state that began at a frame; it also shows what was drawn on earlier starts.</summary>
    public sealed class BoardStateStart : BoardStateLive
    {
        public BoardStateStart(int frameStart)
        {
            FrameStart = frameStart;
        }

        public int FrameStart { get; }

        public override BoardState ToPb() => new BoardState { Start = FrameStart };

        public override bool Equals(BoardStateLive other) => other is BoardStateStart s && s.FrameStart == FrameStart;

        public override int GetHashCode() => FrameStart * 2 + 1;

        public override string ToString() => $"Start {FrameStart}";
    }
}
