/*
 * Computes a logical OR over the boolean sources given to the base class; with no sources the
 * result is false.
 */
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>True while any source is true.</summary>
    public class MultiWrappedSettingOr : MultiWrappedSetting
    {
        public MultiWrappedSettingOr(params IReadonlySetting<bool>[] sources)
            : base(sources)
        {
        }

        protected override bool Compute()
        {
            return Sources.Any(s => s.Value);
        }
    }
}
