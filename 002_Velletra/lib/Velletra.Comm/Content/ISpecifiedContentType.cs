namespace Velletra.Comm.Content
{
    /// <summary>
    /// A property context that declares the content type it provides.
    /// </summary>
    public interface ISpecifiedContentType
    {
        ContentType ContentType { get; }
    }
}
