namespace Velletra.Base.Settings
{
    /// <summary>
    /// A watched value that can also be written.
    /// </summary>
    public interface ISetting<T> : IReadonlySetting<T>
    {
        new T Value { get; set; }
    }
}
