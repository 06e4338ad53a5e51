using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>
    /// An asset context that loads its asset only while someone requests it: <see cref="Fetch"/> runs on the
    /// first request and sets <see cref="liveAsset"/>; <see cref="Flush"/> runs when the last request is released.
    /// </summary>
    public abstract class AAssetPropertyContext<T> : IAssetPropertyContext<T>
    {
        protected readonly Setting<T> liveAsset = new Setting<T>();
        protected readonly Setting<object> ProgressOb = new Setting<object>();
        private readonly RequestCounter requests;

        protected AAssetPropertyContext()
        {
            requests = new RequestCounter(Fetch, Flush);
        }

        public IReadonlySetting<T> LiveAsset => liveAsset;
        public IReadonlySetting<object> Progress => ProgressOb;

        /// <summary>The asset as it is now, without requesting it (unset unless someone else holds a request).</summary>
        public IReadonlySetting<T> Peek() => liveAsset;

        public IDisposable RequestAsset()
        {
            return requests.Request();
        }

        protected abstract void Fetch();
        protected abstract void Flush();
    }
}
