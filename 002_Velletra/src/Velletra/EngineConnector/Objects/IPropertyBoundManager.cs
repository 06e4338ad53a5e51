using System;
using Velletra.Comm.Prop;

namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// Binds the properties of one container to engine objects (a material, a texture, a mesh);
    /// disposing it unbinds them.
    /// </summary>
    public interface IPropertyBoundManager : IDisposable
    {
        void Setup(PropertySetManager container);
    }
}
