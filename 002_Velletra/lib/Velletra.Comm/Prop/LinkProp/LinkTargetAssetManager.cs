using System;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.ContainerContext;

namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>
    /// Fetches the asset a link points at: finds the node the link names (relative to the node holding the
    /// link), waits until it carries an asset context of type <typeparamref name="T"/> (or a thumbnail context
    /// when <c>preview</c> is set), requests the asset and hands each value and progress to the callbacks.
    /// Disposing releases the request.
    /// </summary>
    public class LinkTargetAssetManager<T> : IDisposable
    {
        private readonly PropertySetManager target;
        private readonly bool preview;
        private readonly Action<T> onAsset;
        private readonly Action<object> onProgress;
        private IDisposable request;
        private IDisposable assetHook;
        private IDisposable progressHook;
        private bool disposed;

        public LinkTargetAssetManager(PropertyId link, PropertySetManager linkContainer, bool preview, Action<T> onAsset, Action<object> onProgress)
        {
            this.preview = preview;
            this.onAsset = onAsset;
            this.onProgress = onProgress;
            if (link == null || link.IsEmpty)
            {
                onAsset?.Invoke(default);
                return;
            }
            target = linkContainer.SearchForContainer(link);
            target.Root.ContextsChanged += OnContextsChanged;
            TryAttach();
        }

        /// <summary>The same, for callers that take the progress as an IProgressStatusView (null when the
        /// asset context reports none or another kind).</summary>
        public LinkTargetAssetManager(PropertyId link, PropertySetManager linkContainer, bool preview, Action<T> onAsset, Action<IProgressStatusView> onProgress)
            : this(link, linkContainer, preview, onAsset, (Action<object>)(p => onProgress?.Invoke(p as IProgressStatusView)))
        {
        }

        private void OnContextsChanged(PropertySetManager node)
        {
            if (node == target)
                TryAttach();
        }

        private void TryAttach()
        {
            if (disposed || request != null)
                return;
            if (preview)
            {
                var thumb = target.GetContext<IThumbnailPropertyContext<T>>();
                if (thumb == null)
                    return;
                request = thumb.RequestThumbnail();
                assetHook = thumb.LiveThumbnail.Bind(v => onAsset?.Invoke(v));
            }
            else
            {
                var asset = target.GetContext<IAssetPropertyContext<T>>();
                if (asset == null)
                    return;
                request = asset.RequestAsset();
                progressHook = asset.Progress.Bind(p => onProgress?.Invoke(p));
                assetHook = asset.LiveAsset.Bind(v => onAsset?.Invoke(v));
            }
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (target != null)
                target.Root.ContextsChanged -= OnContextsChanged;
            assetHook?.Dispose();
            progressHook?.Dispose();
            request?.Dispose();
        }
    }
}
