using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A bool setting combined from several bool settings (null ones are left out); it follows
    /// all of them. <see cref="MultiWrappedSettingAnd"/> and <see cref="MultiWrappedSettingOr"/>
    /// say how they combine.
    /// </summary>
    public abstract class MultiWrappedSetting : ADerivedSetting<bool>
    {
        private readonly IReadonlySetting<bool>[] sources;
        private readonly SettingChangeEvent<bool> onSource;

        protected MultiWrappedSetting(IEnumerable<IReadonlySetting<bool>> sources)
        {
            this.sources = (sources ?? Enumerable.Empty<IReadonlySetting<bool>>()).Where(s => s != null).ToArray();
            onSource = SourceChanged;
        }

        protected IReadOnlyList<IReadonlySetting<bool>> Sources => sources;

        protected override void HookSources()
        {
            foreach (var s in sources)
                s.ChangedEvent += onSource;
        }

        protected override void UnhookSources()
        {
            foreach (var s in sources)
                s.ChangedEvent -= onSource;
        }
    }
}
