using System;
using System.Linq;
using System.Threading;
using Velletra.Base.Math;
using Velletra.Base.Scheduler;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the source's items from <c>range.X</c> up to (not including)
    /// <c>range.Y</c>, clamped to the list. It is filled at once when made; after that, changes of
    /// the source or the range are gathered on the scheduler and applied in one update, posted to
    /// the synchronization context the grabber was made on (the main thread in the app) when there
    /// is one.
    /// </summary>
    public class NotifyListRangeGrabberDelayed<T> : IDisposable
    {
        private readonly IReadonlyNotifyList<T> source;
        private readonly IReadonlySetting<Int2> range;
        private readonly IScheduler scheduler;
        private readonly SynchronizationContext context;
        private readonly NotifyList<T> result = new NotifyList<T>();
        private readonly IHook sourceHook;
        private readonly IHook rangeHook;
        private int pending;
        private bool disposed;

        public NotifyListRangeGrabberDelayed(IReadonlyNotifyList<T> source, IReadonlySetting<Int2> range, IScheduler scheduler)
        {
            this.source = source;
            this.range = range;
            this.scheduler = scheduler;
            context = SynchronizationContext.Current;
            Refresh();
            sourceHook = ListHooks.HookAll(source, Schedule);
            rangeHook = range.Hook(Schedule);
        }

        public NotifyList<T> Result => result;

        private void Schedule()
        {
            if (disposed || Interlocked.Exchange(ref pending, 1) == 1)
                return;
            scheduler.InsertTaskImmediate(() =>
            {
                Interlocked.Exchange(ref pending, 0);
                if (context != null)
                    context.Post(_ => Refresh(), null);
                else
                    Refresh();
            }, nameof(NotifyListRangeGrabberDelayed<T>));
        }

        private void Refresh()
        {
            if (disposed)
                return;
            var r = range.Value;
            var items = source.ToList();
            var start = System.Math.Clamp(r.X, 0, items.Count);
            var end = System.Math.Clamp(r.Y, start, items.Count);
            result.UpdateToMatch(items.GetRange(start, end - start));
        }

        public void Dispose()
        {
            disposed = true;
            sourceHook.Dispose();
            rangeHook.Dispose();
        }
    }
}
