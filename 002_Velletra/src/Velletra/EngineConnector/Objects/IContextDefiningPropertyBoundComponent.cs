namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// Marks the component that defines the property context of its node (holo root, import
    /// transform, geometry); parts without one get the default part properties.
    /// </summary>
    public interface IContextDefiningPropertyBoundComponent : IPropertyBoundComponent
    {
    }
}
