/*
 * Keeps the polled value in an inner Setting, which stores each read and raises the change event
 * only when the value differs. The constructor reads once and then schedules Poll. Each Poll
 * stores a fresh read and queues the next Poll, so there is only ever one pending task. Dispose
 * and ScheduleNext take the same lock, so no new task is queued once disposal is flagged.
 */
using System;
using Velletra.Base.Scheduler;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A setting for a value nothing announces: it reads <c>poll()</c> when made and then every
    /// interval on the scheduler, raising a change when the value differs. Disposing it stops the
    /// polling.
    /// </summary>
    public class PolledSetting<T> : IReadonlySetting<T>, IDisposable
    {
        private readonly IScheduler scheduler;
        private readonly double intervalSeconds;
        private readonly Func<T> poll;
        /// <summary>
        /// Listeners added through ChangedEvent subscribe to this inner setting directly.
        /// </summary>
        private readonly Setting<T> value;
        private IScheduledHandle next;
        private bool disposed;

        public PolledSetting(IScheduler scheduler, float intervalSeconds, Func<T> poll)
        {
            this.scheduler = scheduler;
            this.intervalSeconds = intervalSeconds;
            this.poll = poll;
            value = new Setting<T>(poll());
            ScheduleNext();
        }

        public T Value => value.Value;

        public event SettingChangeEvent<T> ChangedEvent
        {
            add => this.value.ChangedEvent += value;
            remove => this.value.ChangedEvent -= value;
        }

        private void Poll()
        {
            // A Poll that was already queued when Dispose ran returns here without reading.
            if (disposed)
                return;
            try
            {
                value.Value = poll();
            }
            finally
            {
                // Rescheduling in finally keeps polling alive even when poll throws.
                ScheduleNext();
            }
        }

        private void ScheduleNext()
        {
            lock (value)
            {
                // Checked again under the lock because Dispose may run after Poll passed its first
                // check.
                if (!disposed)
                    next = scheduler.InsertTask(intervalSeconds, Poll, nameof(PolledSetting<T>));
            }
        }

        public void Dispose()
        {
            lock (value)
            {
                disposed = true;
                next?.Cancel();
            }
        }
    }
}
