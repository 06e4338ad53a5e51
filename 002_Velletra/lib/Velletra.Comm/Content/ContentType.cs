namespace Velletra.Comm.Content
{
    /// <summary>
    /// The kind of content a link property accepts (a texture of some usage, a material), so editors
    /// can offer only matching library entries.
    /// </summary>
    public abstract class ContentType
    {
    }
}
