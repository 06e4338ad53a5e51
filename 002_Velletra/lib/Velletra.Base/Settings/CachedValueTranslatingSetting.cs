using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A translating setting that is created first and given its source later by
    /// <see cref="Initialize"/>; from then on it stays hooked and computes the translation once per
    /// source change, not on each read. Before Initialize it reads as the default value.
    /// </summary>
    public class CachedValueTranslatingSetting<TIn, TOut> : ADerivedSetting<TOut>
    {
        private IReadonlySetting<TIn> source;
        private Func<TIn, TOut> translate;
        private readonly SettingChangeEvent<TIn> onSource;

        public CachedValueTranslatingSetting()
        {
            onSource = SourceChanged;
        }

        /// <summary>Sets the source and translation; a second call replaces the first.</summary>
        public void Initialize(IReadonlySetting<TIn> source, Func<TIn, TOut> translate)
        {
            lock (Sync)
            {
                if (IsAttached)
                    UnhookSources();
                this.source = source;
                this.translate = translate;
                if (IsAttached)
                    HookSources();
            }

            StayAttached();
            SourceChanged();
        }

        protected override TOut Compute()
        {
            if (translate == null)
                return default;
            return translate(source == null ? default : source.Value);
        }

        protected override void HookSources()
        {
            if (source != null)
                source.ChangedEvent += onSource;
        }

        protected override void UnhookSources()
        {
            if (source != null)
                source.ChangedEvent -= onSource;
        }
    }
}
