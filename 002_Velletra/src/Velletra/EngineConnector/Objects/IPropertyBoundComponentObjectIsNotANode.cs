namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// Marks a GameObject made for a component (an audio source, ...) rather than for a holo node:
    /// it gets none of the part components.
    /// </summary>
    public interface IPropertyBoundComponentObjectIsNotANode : IPropertyBoundComponent
    {
    }
}
