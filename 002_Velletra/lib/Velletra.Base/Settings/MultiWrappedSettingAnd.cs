using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>True while every source is true (and when there is none).</summary>
    public class MultiWrappedSettingAnd : MultiWrappedSetting
    {
        public MultiWrappedSettingAnd(params IReadonlySetting<bool>[] sources)
            : base(sources)
        {
        }

        protected override bool Compute()
        {
            return Sources.All(s => s.Value);
        }
    }
}
