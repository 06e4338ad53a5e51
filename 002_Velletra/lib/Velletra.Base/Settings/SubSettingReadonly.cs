using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Follows a setting held inside another setting's value: the value is
    /// <c>select(outer.Value).Value</c>, or <c>defaultValue</c> while <c>select</c> gives null. It follows
    /// the outer setting, and the inner setting it currently selects.
    /// </summary>
    public class SubSettingReadonly<TOuter, T> : ADerivedSetting<T>
    {
        private readonly IReadonlySetting<TOuter> outer;
        private readonly Func<TOuter, IReadonlySetting<T>> select;
        private readonly T ifNull;
        private readonly SettingChangeEvent<TOuter> onOuter;
        private readonly SettingChangeEvent<T> onInner;
        private IReadonlySetting<T> inner;

        public SubSettingReadonly(IReadonlySetting<TOuter> outer, Func<TOuter, IReadonlySetting<T>> select, T defaultValue = default)
        {
            this.outer = outer;
            this.select = select;
            ifNull = defaultValue;
            onOuter = OuterChanged;
            onInner = SourceChanged;
        }

        protected override T Compute()
        {
            var current = IsAttached ? inner : select(outer == null ? default : outer.Value);
            return current == null ? ifNull : current.Value;
        }

        protected override void HookSources()
        {
            if (outer != null)
                outer.ChangedEvent += onOuter;
            HookInner();
        }

        protected override void UnhookSources()
        {
            if (outer != null)
                outer.ChangedEvent -= onOuter;
            UnhookInner();
        }

        private void HookInner()
        {
            inner = select(outer == null ? default : outer.Value);
            if (inner != null)
                inner.ChangedEvent += onInner;
        }

        private void UnhookInner()
        {
            if (inner != null)
                inner.ChangedEvent -= onInner;
            inner = null;
        }

        private void OuterChanged(TOuter newValue, TOuter oldValue)
        {
            lock (Sync)
            {
                if (!IsAttached)
                    return;
                UnhookInner();
                HookInner();
            }

            SourceChanged();
        }
    }
}
