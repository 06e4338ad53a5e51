namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// A property-bound component whose container is found by a holo component id rather than by
    /// the node it sits on.
    /// </summary>
    public interface IPropertyBoundComponentAlternatePath : IPropertyBoundComponent
    {
        string ComponentId { get; }
    }
}
