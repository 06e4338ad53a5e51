using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A <see cref="SubSettingReadonly{TOuter,T}"/> that can be written: a written value goes to
    /// the inner setting the outer setting's value currently selects (and is dropped while there
    /// is none).
    /// </summary>
    public class SubSetting<TOuter, T> : SubSettingReadonly<TOuter, T>, ISetting<T>
    {
        private readonly IReadonlySetting<TOuter> outer;
        private readonly Func<TOuter, ISetting<T>> select;

        public SubSetting(IReadonlySetting<TOuter> outer, Func<TOuter, ISetting<T>> select, T defaultValue = default)
            : base(outer, select, defaultValue)
        {
            this.outer = outer;
            this.select = select;
        }

        public new T Value
        {
            get => base.Value;
            set
            {
                var inner = select(outer == null ? default : outer.Value);
                if (inner != null)
                    inner.Value = value;
            }
        }
    }
}
