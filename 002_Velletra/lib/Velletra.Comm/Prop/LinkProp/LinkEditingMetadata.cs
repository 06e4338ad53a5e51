using Velletra.Comm.Content;

namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>Editor hints of a link: the kind of content it accepts and where the picker starts.</summary>
    public class LinkEditingMetadata
    {
        public LinkEditingMetadata()
        {
        }

        public LinkEditingMetadata(ContentType contentType)
        {
            ContentType = contentType;
        }

        public ContentType ContentType { get; set; }

        /// <summary>The picker goes straight to the content library instead of the room's assets.</summary>
        public bool DirectToLibrary { get; set; }
    }
}
