using System;
using Velletra.Comm.Prop;
using Velletra.EngineConnector.Objects;
using Velletra.EngineConnector.UnityServices;

namespace Velletra.EngineConnector.PropRenderers
{
    /// <summary>
    /// Makes a content node's cube map available to the room: the node's container gets an asset
    /// context that supplies it to whoever links to the node.
    /// </summary>
    public class CubeTexturePropertyBindings : IPropertyBoundManager
    {
        public UnityCubeTextureImplementation Renderer { get; }

        IDisposable context;

        public CubeTexturePropertyBindings(UnityCubeTextureImplementation renderer)
        {
            Renderer = renderer;
        }

        public void Setup(PropertySetManager container)
        {
            context?.Dispose();
            context = container.AddContext(new LiveAssetContext<UnityEngine.Texture>(new Velletra.Base.Settings.TranslatingSetting<UnityEngine.Cubemap, UnityEngine.Texture>(Renderer.Live, c => c)));
        }

        public void Dispose()
        {
            context?.Dispose();
            context = null;
        }
    }
}
