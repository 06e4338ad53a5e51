namespace Velletra.Comm.Prop.BoolProp
{
    /// <summary>Editor hints of a true/false property (a toggle needs none yet).</summary>
    public class BooleanEditingMetadata
    {
    }
}
