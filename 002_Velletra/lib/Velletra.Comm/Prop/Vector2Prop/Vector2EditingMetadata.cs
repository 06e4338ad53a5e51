namespace Velletra.Comm.Prop.Vector2Prop
{
    /// <summary>Editor hints of a two-component vector.</summary>
    public class Vector2EditingMetadata
    {
    }
}
