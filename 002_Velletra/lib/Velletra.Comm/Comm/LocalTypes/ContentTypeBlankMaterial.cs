using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A material asset made in the room (a copy of a material, or a new one), not from a library file.
    /// </summary>
    public class ContentTypeBlankMaterial : ContentTypeLive
    {
        public override ContentTypePb ToPb() => new ContentTypePb { BlankMaterial = new ContentTypePb.Types.BlankMaterial() };
    }
}
