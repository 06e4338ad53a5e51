using System;

namespace Velletra.Base.Scheduler
{
    /// <summary>
    /// Runs actions one at a time on the scheduler's own thread, now or after a delay.
    /// </summary>
    public interface IScheduler
    {
        /// <summary>Runs <paramref name="action"/> on the scheduler thread after <paramref name="delaySeconds"/>.</summary>
        IScheduledHandle InsertTask(double delaySeconds, Action action, string name = null);

        /// <summary>Runs <paramref name="action"/> on the scheduler thread as soon as it is free.</summary>
        IScheduledHandle InsertTaskImmediate(Action action, string name = null);

        bool IsInSchedulerThread();

        /// <summary>Awaiting this continues on the scheduler thread (at once when already there).</summary>
        SchedulerThreadAwaitable ToSchedulerThread();
    }
}
