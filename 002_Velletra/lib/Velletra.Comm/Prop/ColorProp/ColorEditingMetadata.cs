namespace Velletra.Comm.Prop.ColorProp
{
    /// <summary>Editor hints of a colour: whether values above 1 and the alpha channel are offered.</summary>
    public class ColorEditingMetadata
    {
        public ColorEditingMetadata()
        {
        }

        public ColorEditingMetadata(bool allowHDR, bool usesAlpha)
        {
            AllowHdr = allowHDR;
            UsesAlpha = usesAlpha;
        }

        public bool AllowHdr { get; set; }
        public bool UsesAlpha { get; set; } = true;
    }
}
