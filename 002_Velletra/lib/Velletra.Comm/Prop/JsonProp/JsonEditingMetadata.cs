namespace Velletra.Comm.Prop.JsonProp
{
    /// <summary>Editor hints of a JSON property (shown read-only as text).</summary>
    public class JsonEditingMetadata
    {
    }
}
