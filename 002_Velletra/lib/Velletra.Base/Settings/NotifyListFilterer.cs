using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the source's items that pass every filter, in source order.
    /// Filters are checked when the source changes and when a filter is added.
    /// </summary>
    public class NotifyListFilterer<T> : IDisposable
    {
        private readonly IReadonlyNotifyList<T> source;
        private readonly NotifyList<T> result = new NotifyList<T>();
        private readonly List<Func<T, bool>> filters = new List<Func<T, bool>>();
        private readonly IHook sourceHook;

        public NotifyListFilterer(IReadonlyNotifyList<T> source)
        {
            this.source = source;
            sourceHook = ListHooks.HookAll(source, Refresh);
            Refresh();
        }

        public NotifyList<T> Result => result;

        public void AddFilter(Func<T, bool> filter)
        {
            filters.Add(filter);
            Refresh();
        }

        private void Refresh()
        {
            result.UpdateToMatch(source.Where(item => filters.All(f => f(item))).ToList());
        }

        public void Dispose()
        {
            sourceHook.Dispose();
        }
    }
}
