using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// The shape and size of a new board: its aspect ratio (width : height) and its size as a factor
    /// of the standard size.
    /// </summary>
    public class BoardSizeDataLive
    {
        public Float2 AspectRatio { get; set; } = new Float2(16f, 9f);

        public float SizeScalar { get; set; } = 1f;

        public BoardSizeData ToPb() => new BoardSizeData { SizeScalar = SizeScalar, AspectRatio = AspectRatio.ToPb() };

        public static BoardSizeDataLive FromPb(BoardSizeData pb)
        {
            return pb == null ? null : new BoardSizeDataLive { SizeScalar = pb.SizeScalar, AspectRatio = pb.AspectRatio.FromPb() };
        }
    }
}
