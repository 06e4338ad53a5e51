using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>A node that supplies an asset of type <typeparamref name="T"/>.</summary>
    public interface IAssetPropertyContext<T> : IBaseAssetPropertyContext
    {
        /// <summary>The asset while it is requested and loaded; default otherwise.</summary>
        IReadonlySetting<T> LiveAsset { get; }
    }
}
