using Velletra.Comm.Prop;

namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// A component that binds itself to the property container of its node when its object is
    /// set up, and lets go on shutdown.
    /// </summary>
    public interface IPropertyBoundComponent
    {
        void Setup(PropertySetManager container);
        void Shutdown();
    }
}
