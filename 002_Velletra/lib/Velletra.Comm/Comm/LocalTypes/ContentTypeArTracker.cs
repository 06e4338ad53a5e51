using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// An AR tracker: an image that anchors the room to a place in the real world.
    /// </summary>
    public class ContentTypeArTracker : ContentTypeId
    {
        public ContentTypeArTracker(string contentId) : base(contentId)
        {
        }

        public override ContentTypePb ToPb() => new ContentTypePb { ArTracker = new ContentTypePb.Types.ArTracker { ContentId = ContentId ?? "" } };
    }
}
