using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>A node that supplies a preview image of type <typeparamref name="T"/> of its asset.</summary>
    public interface IThumbnailPropertyContext<T> : IPropertyContainerContext
    {
        IReadonlySetting<T> LiveThumbnail { get; }
        System.IDisposable RequestThumbnail();
    }
}
