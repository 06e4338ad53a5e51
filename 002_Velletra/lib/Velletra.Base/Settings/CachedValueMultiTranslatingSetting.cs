using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A two-source translating setting that stays hooked and computes the translation once per
    /// source change, not on each read.
    /// </summary>
    public class CachedValueMultiTranslatingSetting<TA, TB, TOut> : MultiTranslatingSetting<TA, TB, TOut>
    {
        public CachedValueMultiTranslatingSetting(IReadonlySetting<TA> a, IReadonlySetting<TB> b, Func<TA, TB, TOut> translate)
            : base(a, b, translate)
        {
            StayAttached();
        }
    }
}
