/*
 * Derives one value from three sources. Compute calls translate on their current values, and
 * HookSources and UnhookSources attach and detach the SourceChanged handlers on every source that
 * is not null.
 */
using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A read-only setting whose value is <c>translate(a.Value, b.Value, c.Value)</c>; it follows all
    /// three sources. A null source reads as its type's default.
    /// </summary>
    public class MultiTripleTranslatingSetting<TA, TB, TC, TOut> : ADerivedSetting<TOut>
    {
        private readonly IReadonlySetting<TA> a;
        private readonly IReadonlySetting<TB> b;
        private readonly IReadonlySetting<TC> c;
        private readonly Func<TA, TB, TC, TOut> translate;
        private readonly SettingChangeEvent<TA> onA;
        private readonly SettingChangeEvent<TB> onB;
        private readonly SettingChangeEvent<TC> onC;

        public MultiTripleTranslatingSetting(IReadonlySetting<TA> a, IReadonlySetting<TB> b, IReadonlySetting<TC> c, Func<TA, TB, TC, TOut> translate)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.translate = translate;
            // The handlers are created once, so UnhookSources removes the same delegate instances
            // that HookSources added.
            onA = SourceChanged;
            onB = SourceChanged;
            onC = SourceChanged;
        }

        protected override TOut Compute()
        {
            // Example: with translate (x, y, z) => x + y + z over ints, a at 2, b null and c at 5
            // gives 7.
            return translate(a == null ? default : a.Value, b == null ? default : b.Value, c == null ? default : c.Value);
        }

        protected override void HookSources()
        {
            // A null source is never hooked, so it never triggers a recompute.
            if (a != null)
                a.ChangedEvent += onA;
            if (b != null)
                b.ChangedEvent += onB;
            if (c != null)
                c.ChangedEvent += onC;
        }

        protected override void UnhookSources()
        {
            if (a != null)
                a.ChangedEvent -= onA;
            if (b != null)
                b.ChangedEvent -= onB;
            if (c != null)
                c.ChangedEvent -= onC;
        }
    }
}
