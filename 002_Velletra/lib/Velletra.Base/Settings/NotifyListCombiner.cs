/*
 * Concatenates two notify lists into one result list: a change in either list calls Refresh, which
 * rebuilds the whole concatenation and passes it to UpdateToMatch on the result. The constructor
 * hooks both lists before the first Refresh, so a change made in between still triggers a refresh.
 * CeaseCombining, which Dispose also calls, releases both hooks and leaves the result as it last
 * was.
 */
using System;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the first list's items followed by the second's.
    /// </summary>
    public class NotifyListCombiner<T> : IDisposable
    {
        private readonly IReadonlyNotifyList<T> first;
        private readonly IReadonlyNotifyList<T> second;
        private readonly NotifyList<T> result = new NotifyList<T>();
        private readonly IHook firstHook;
        private readonly IHook secondHook;

        public NotifyListCombiner(IReadonlyNotifyList<T> first, IReadonlyNotifyList<T> second)
        {
            this.first = first;
            this.second = second;
            firstHook = ListHooks.HookAll(first, Refresh);
            secondHook = ListHooks.HookAll(second, Refresh);
            Refresh();
        }

        public NotifyList<T> Result => result;

        /// <summary>Stops following both lists; the result keeps its items.</summary>
        public void CeaseCombining()
        {
            firstHook.Dispose();
            secondHook.Dispose();
        }

        private void Refresh()
        {
            // The concatenation is copied with ToList before it is passed on; for example, a first
            // list [a, b] and a second list [c] give [a, b, c].
            result.UpdateToMatch(first.Concat(second).ToList());
        }

        public void Dispose()
        {
            CeaseCombining();
        }
    }
}
