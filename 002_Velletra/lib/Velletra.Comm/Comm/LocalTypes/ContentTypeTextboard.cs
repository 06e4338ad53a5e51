using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A board holding a text note.
    /// </summary>
    public class ContentTypeTextboard : ContentTypeBoard
    {
        public string Text { get; set; }

        public override ContentTypePb ToPb() => new ContentTypePb { Textboard = new ContentTypePb.Types.Textboard { Text = Text ?? "" } };
    }
}
