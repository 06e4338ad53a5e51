using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A two-way translation of a setting: reads give <c>translate(source.Value)</c>, writes store
    /// <c>translateBack(value)</c> into the source.
    /// </summary>
    public class TranslatingBidirSetting<TIn, TOut> : TranslatingSetting<TIn, TOut>, ISetting<TOut>
    {
        private readonly ISetting<TIn> source;
        private readonly Func<TOut, TIn> translateBack;

        public TranslatingBidirSetting(ISetting<TIn> source, Func<TIn, TOut> translate, Func<TOut, TIn> translateBack)
            : base(source, translate)
        {
            this.source = source;
            this.translateBack = translateBack;
        }

        public new TOut Value
        {
            get => base.Value;
            set => source.Value = translateBack(value);
        }
    }
}
