using Velletra.Base.Settings;
using Velletra.Comm.Prop.ContainerContext;

namespace Velletra.EngineConnector.PropRenderers
{
    /// <summary>
    /// Hands an engine asset that is already loaded (and may be swapped) to whoever requests it.
    /// </summary>
    public class LiveAssetContext<T> : AAssetPropertyContext<T> where T : class
    {
        readonly IReadonlySetting<T> source;
        IHook hook;

        public LiveAssetContext(IReadonlySetting<T> source)
        {
            this.source = source;
        }

        protected override void Fetch()
        {
            hook = source.Bind(v => liveAsset.Value = v);
        }

        protected override void Flush()
        {
            hook?.Dispose();
            hook = null;
            liveAsset.Value = null;
        }
    }
}
