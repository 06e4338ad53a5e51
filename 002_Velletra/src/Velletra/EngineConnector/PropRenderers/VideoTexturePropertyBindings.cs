using System;
using Velletra.Comm.Prop;
using Velletra.EngineConnector.Objects;
using Velletra.EngineConnector.UnityServices;

namespace Velletra.EngineConnector.PropRenderers
{
    /// <summary>
    /// Makes a content node's video available to the room: the node's container gets an asset
    /// context that supplies it to whoever links to the node.
    /// </summary>
    public class VideoTexturePropertyBindings : IPropertyBoundManager
    {
        public UnityVideoTextureImplementation Renderer { get; }

        IDisposable context;

        public VideoTexturePropertyBindings(UnityVideoTextureImplementation renderer)
        {
            Renderer = renderer;
        }

        public void Setup(PropertySetManager container)
        {
            context?.Dispose();
            context = container.AddContext(new LiveAssetContext<UnityEngine.Video.VideoPlayer>(Renderer.Live));
        }

        public void Dispose()
        {
            context?.Dispose();
            context = null;
        }
    }
}
