using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A read-only setting whose value is <c>translate(source.Value)</c>.
    /// </summary>
    public class TranslatingSetting<TIn, TOut> : ADerivedSetting<TOut>
    {
        private readonly IReadonlySetting<TIn> source;
        private readonly Func<TIn, TOut> translate;
        private readonly SettingChangeEvent<TIn> onSource;

        public TranslatingSetting(IReadonlySetting<TIn> source, Func<TIn, TOut> translate)
        {
            this.source = source;
            this.translate = translate;
            onSource = SourceChanged;
        }

        protected override TOut Compute()
        {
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
