using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A read-only setting computed from a whole list, <c>translate(list)</c>, recomputed whenever an
    /// item is added, removed, replaced or moved. The list is given by <see cref="Initialize"/>;
    /// before that it reads as the default value.
    /// </summary>
    public class NotifyListTranslatingSetting<T, TOut> : ADerivedSetting<TOut>
    {
        private IReadonlyNotifyList<T> list;
        private Func<IReadonlyNotifyList<T>, TOut> translate;
        private IHook listHook;

        public NotifyListTranslatingSetting()
        {
        }

        public NotifyListTranslatingSetting(IReadonlyNotifyList<T> list, Func<IReadonlyNotifyList<T>, TOut> translate)
            : this()
        {
            Initialize(list, translate);
        }

        /// <summary>Sets the list and the translation; a second call replaces the first.</summary>
        public void Initialize(IReadonlyNotifyList<T> list, Func<IReadonlyNotifyList<T>, TOut> translate)
        {
            lock (Sync)
            {
                if (IsAttached)
                    UnhookSources();
                this.list = list;
                this.translate = translate;
                if (IsAttached)
                    HookSources();
            }

            SourceChanged();
        }

        protected override TOut Compute()
        {
            return list == null || translate == null ? default : translate(list);
        }

        protected override void HookSources()
        {
            listHook = ListHooks.HookAll(list, SourceChanged);
        }

        protected override void UnhookSources()
        {
            listHook?.Dispose();
            listHook = null;
        }
    }
}
