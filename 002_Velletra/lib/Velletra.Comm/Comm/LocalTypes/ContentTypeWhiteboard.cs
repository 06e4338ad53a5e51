using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A whiteboard to draw and write on.
    /// </summary>
    public class ContentTypeWhiteboard : ContentTypeBoard
    {
        public BoardSizeDataLive SizeData { get; set; }

        public override ContentTypePb ToPb() => new ContentTypePb { Whiteboard = new ContentTypePb.Types.Whiteboard { SizeData = SizeData?.ToPb() } };
    }
}
