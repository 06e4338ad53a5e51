namespace Velletra.Base.Settings
{
    /// <summary>
    /// A stable setting that follows a source which can be swapped with <see cref="BindTo"/>;
    /// listeners stay subscribed to the wrapper across swaps and hear a change only when the new
    /// source's value differs. A written value goes to the source, which must then be writable.
    /// </summary>
    public class WrappedSetting<T> : ADerivedSetting<T>, ISetting<T>
    {
        private IReadonlySetting<T> source;
        private readonly SettingChangeEvent<T> onSource;

        public WrappedSetting(IReadonlySetting<T> source)
        {
            this.source = source;
            onSource = SourceChanged;
        }

        public new T Value
        {
            get => base.Value;
            set => ((ISetting<T>)source).Value = value;
        }

        /// <summary>Follows <paramref name="newSource"/> from now on instead of the current source.</summary>
        public void BindTo(IReadonlySetting<T> newSource)
        {
            lock (Sync)
            {
                if (IsAttached)
                    UnhookSources();
                source = newSource;
                if (IsAttached)
                    HookSources();
            }

            SourceChanged();
        }

        protected override T Compute()
        {
            return source == null ? default : source.Value;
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
