using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>A node that can supply an engine asset (a texture, a material, a mesh) on request.</summary>
    public interface IBaseAssetPropertyContext : IPropertyContainerContext
    {
        /// <summary>The loading progress while the asset is being fetched, null otherwise.</summary>
        IReadonlySetting<object> Progress { get; }

        /// <summary>Asks for the asset; it is fetched on the first request and released when the last request is disposed.</summary>
        IDisposable RequestAsset();
    }
}
