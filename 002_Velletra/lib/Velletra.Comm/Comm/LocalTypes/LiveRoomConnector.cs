using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

/// <summary>
/// Kinds of created objects whose content this client does not build: content of another program
/// (by its own id, or by a Velletra library content id) and web addresses. The room connection
/// carries them like any other content type, so every client keeps them in the journal.
/// </summary>
public static class LiveRoomConnector
{
    public class ContentTypeCustomContentId : ContentTypeLive
    {
        public ContentTypeCustomContentId(string customType, string contentId)
        {
            CustomType = customType;
            ContentId = contentId;
        }

        public string CustomType { get; set; }
        public string ContentId { get; set; }

        public override ContentTypePb ToPb() => new ContentTypePb
        {
            CustomContentId = new ContentTypePb.Types.CustomContentId { CustomType = CustomType ?? "", ContentId = ContentId ?? "" }
        };
    }

    public class ContentTypeCustomWithVelletraContentId : ContentTypeLive
    {
        public ContentTypeCustomWithVelletraContentId(string customType, string contentId)
        {
            CustomType = customType;
            ContentId = contentId;
        }

        public string CustomType { get; set; }
        public string ContentId { get; set; }

        public override ContentTypePb ToPb() => new ContentTypePb
        {
            CustomWithVelletraContentId = new ContentTypePb.Types.CustomWithVelletraContentId { CustomType = CustomType ?? "", ContentId = ContentId ?? "" }
        };
    }

    public class ContentTypeUrl : ContentTypeLive
    {
        public ContentTypeUrl(string url)
        {
            Url = url;
        }

        public string Url { get; set; }

        public override ContentTypePb ToPb() => new ContentTypePb { Url = new ContentTypePb.Types.Url { Url_ = Url ?? "" } };
    }
}
