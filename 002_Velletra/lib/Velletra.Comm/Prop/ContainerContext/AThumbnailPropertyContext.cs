using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>A thumbnail context that renders or loads its preview only while someone requests it (see <see cref="AAssetPropertyContext{T}"/>).</summary>
    public abstract class AThumbnailPropertyContext<T> : IThumbnailPropertyContext<T>
    {
        protected readonly Setting<T> liveAsset = new Setting<T>();
        private readonly RequestCounter requests;

        protected AThumbnailPropertyContext()
        {
            requests = new RequestCounter(Fetch, Flush);
        }

        public IReadonlySetting<T> LiveThumbnail => liveAsset;

        public IDisposable RequestThumbnail()
        {
            return requests.Request();
        }

        protected abstract void Fetch();
        protected abstract void Flush();
    }
}
