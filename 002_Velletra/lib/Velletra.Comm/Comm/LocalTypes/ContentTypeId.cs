using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// An object showing a library content (a model, image, PDF, video or script) by its content id.
    /// </summary>
    public class ContentTypeId : ContentTypeLive
    {
        public ContentTypeId(string contentId)
        {
            ContentId = contentId;
        }

        public string ContentId { get; set; }

        public override ContentTypePb ToPb() => new ContentTypePb { Id = new ContentTypePb.Types.IdContent { ContentId = ContentId ?? "" } };

        public override string ToString() => $"ContentTypeId({ContentId})";
    }
}
