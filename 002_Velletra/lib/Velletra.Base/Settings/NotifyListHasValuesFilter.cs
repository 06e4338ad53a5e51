/*
 * Mirrors a source notify list into Result, gated by a boolean setting. Changes to either the list
 * or the setting call Refresh, which rebuilds the whole target and hands it to UpdateToMatch.
 * Dispose detaches both hooks, and Result keeps what it last held.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// <see cref="Result"/> holds the source's items while the setting is true and is empty while
    /// it is false.
    /// </summary>
    public class NotifyListHasValuesFilter<T> : IDisposable
    {
        private readonly IReadonlyNotifyList<T> source;
        private readonly IReadonlySetting<bool> hasValues;
        private readonly NotifyList<T> result = new NotifyList<T>();
        private readonly IHook sourceHook;
        private readonly IHook settingHook;

        public NotifyListHasValuesFilter(IReadonlyNotifyList<T> source, IReadonlySetting<bool> hasValues)
        {
            this.source = source;
            this.hasValues = hasValues;
            sourceHook = ListHooks.HookAll(source, Refresh);
            settingHook = hasValues.Hook(Refresh);
            // Hooks are attached before this first fill, so no change made after the fill goes
            // unseen.
            Refresh();
        }

        public NotifyList<T> Result => result;

        private void Refresh()
        {
            // Each refresh snapshots the whole source, even for a one-item change; while the
            // setting is false, the target is an empty list.
            result.UpdateToMatch(hasValues.Value ? source.ToList() : new List<T>());
        }

        public void Dispose()
        {
            sourceHook.Dispose();
            settingHook.Dispose();
        }
    }
}
