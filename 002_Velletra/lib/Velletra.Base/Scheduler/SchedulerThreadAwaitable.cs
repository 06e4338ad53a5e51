/*
 * Lets code await a switch onto the scheduler's thread. When already on it, IsCompleted is true
 * and execution continues inline; otherwise the continuation is queued as an immediate scheduler
 * task. The struct is its own awaiter.
 */
using System;
using System.Runtime.CompilerServices;

namespace Velletra.Base.Scheduler
{
    /// <summary>
    /// The awaitable of <see cref="IScheduler.ToSchedulerThread"/>.
    /// </summary>
    public readonly struct SchedulerThreadAwaitable : INotifyCompletion
    {
        readonly IScheduler scheduler;

        public SchedulerThreadAwaitable(IScheduler scheduler)
        {
            this.scheduler = scheduler;
        }

        public SchedulerThreadAwaitable GetAwaiter() => this;

        public bool IsCompleted => scheduler.IsInSchedulerThread();

        public void OnCompleted(Action continuation) => scheduler.InsertTaskImmediate(continuation, "ToSchedulerThread");

        public void GetResult()
        {
        }
    }
}
