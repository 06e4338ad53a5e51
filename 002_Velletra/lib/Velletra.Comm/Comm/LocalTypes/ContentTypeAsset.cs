using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// An asset of the room (a texture, a material) made from a library content; assets are not
    /// placed in the scene themselves but used by other objects.
    /// </summary>
    public class ContentTypeAsset : ContentTypeId
    {
        public ContentTypeAsset(string contentId) : base(contentId)
        {
        }

        public override ContentTypePb ToPb() => new ContentTypePb { Asset = new ContentTypePb.Types.Asset { ContentId = ContentId ?? "" } };

        public override string ToString() => $"ContentTypeAsset({ContentId})";
    }
}
