using System;
using System.Threading.Tasks;
using Velletra.Base.Core;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A setting whose value is computed asynchronously from a source: nothing runs until the value
    /// is first read or listened to; from then on it follows the source, starting the translation
    /// for each new source value. It reads as the default until the first translation completes,
    /// and a result that finishes after a newer source value was seen is dropped. A failed
    /// translation is logged and leaves the value as it was.
    /// </summary>
    public class AsyncLazyTranslatingSetting<TIn, TOut> : IReadonlySetting<TOut>, IDisposable
    {
        private readonly IReadonlySetting<TIn> source;
        private readonly Func<TIn, Task<TOut>> translate;
        private readonly Setting<TOut> value = new Setting<TOut>();
        private readonly object sync = new object();
        private IHook sourceHook;
        private int generation;
        private bool started;
        private bool disposed;

        public AsyncLazyTranslatingSetting(IReadonlySetting<TIn> source, Func<TIn, Task<TOut>> translate)
        {
            this.source = source;
            this.translate = translate;
        }

        public TOut Value
        {
            get
            {
                Start();
                return value.Value;
            }
        }

        public event SettingChangeEvent<TOut> ChangedEvent
        {
            add
            {
                this.value.ChangedEvent += value;
                Start();
            }
            remove => this.value.ChangedEvent -= value;
        }

        private void Start()
        {
            lock (sync)
            {
                if (started || disposed)
                    return;
                started = true;
            }

            sourceHook = source.Bind(v => Translate(v));
        }

        private async void Translate(TIn input)
        {
            int mine;
            lock (sync)
            {
                mine = ++generation;
            }

            try
            {
                var result = await translate(input);
                lock (sync)
                {
                    if (mine != generation || disposed)
                        return;
                }

                value.Value = result;
            }
            catch (Exception e)
            {
                DebugOutput.Error("AsyncLazyTranslatingSetting: translation failed: " + e);
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                disposed = true;
            }

            sourceHook?.Dispose();
        }
    }
}
