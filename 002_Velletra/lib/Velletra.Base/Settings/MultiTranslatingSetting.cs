using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A read-only setting whose value is <c>translate(a.Value, b.Value)</c>; it follows both
    /// sources and changes whenever either does, even when the translation ignores it (its
    /// listeners then read that source afresh). A null source reads as its type's default.
    /// </summary>
    public class MultiTranslatingSetting<TA, TB, TOut> : ADerivedSetting<TOut>
    {
        private readonly IReadonlySetting<TA> a;
        private readonly IReadonlySetting<TB> b;
        private readonly Func<TA, TB, TOut> translate;
        private readonly SettingChangeEvent<TA> onA;
        private readonly SettingChangeEvent<TB> onB;

        public MultiTranslatingSetting(IReadonlySetting<TA> a, IReadonlySetting<TB> b, Func<TA, TB, TOut> translate)
        {
            this.a = a;
            this.b = b;
            this.translate = translate;
            onA = SourceChanged;
            onB = SourceChanged;
        }

        protected override bool RaisesEveryChange => true;

        protected override TOut Compute()
        {
            return translate(a == null ? default : a.Value, b == null ? default : b.Value);
        }

        protected override void HookSources()
        {
            if (a != null)
                a.ChangedEvent += onA;
            if (b != null)
                b.ChangedEvent += onB;
        }

        protected override void UnhookSources()
        {
            if (a != null)
                a.ChangedEvent -= onA;
            if (b != null)
                b.ChangedEvent -= onB;
        }
    }
}
