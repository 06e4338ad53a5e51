/*
 * Runs queued actions on Unity's main thread, ordered by due time in seconds since the scheduler
 * was made. InsertTask may be called from any thread because the heap is locked, while RunDue pops
 * and runs due tasks on the main thread. Each handle's state makes sure a task either runs once or
 * is cancelled, never both.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Velletra.Base.Collections;
using Velletra.Base.Scheduler;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// The <see cref="IScheduler"/> of Unity's main thread: tasks wait in a queue ordered by due
    /// time and run when <see cref="RunDue"/> is called from the scheduler's Update.
    /// </summary>
    public class MainThreadBaseScheduler : IScheduler
    {
        class Handle : IScheduledHandle
        {
            public readonly Action Action;
            /// <summary>
            /// The state only moves away from 0, and only once, through the two CompareExchange
            /// calls below.
            /// </summary>
            int state; // 0 pending, 1 ran, 2 cancelled

            public Handle(Action action, string name)
            {
                Action = action;
                Name = name;
            }

            public string Name { get; }

            public bool IsCompleted => Volatile.Read(ref state) != 0;

            /// <summary>
            /// Succeeds only while the task is still pending. A cancelled handle stays in the heap
            /// until it is popped and skipped.
            /// </summary>
            public bool Cancel() => Interlocked.CompareExchange(ref state, 2, 0) == 0;

            public bool TryStart() => Interlocked.CompareExchange(ref state, 1, 0) == 0;
        }

        readonly MinHeap<Handle> queue = new MinHeap<Handle>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Func<bool> isMainThread;

        public MainThreadBaseScheduler(Func<bool> isMainThread)
        {
            this.isMainThread = isMainThread;
        }

        public IScheduledHandle InsertTask(double delaySeconds, Action action, string name = null)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var h = new Handle(action, name);
            lock (queue)
                queue.Insert(clock.Elapsed.TotalSeconds + System.Math.Max(0, delaySeconds), h);
            return h;
        }

        public IScheduledHandle InsertTaskImmediate(Action action, string name = null) => InsertTask(0, action, name);

        public bool IsInSchedulerThread() => isMainThread();

        public SchedulerThreadAwaitable ToSchedulerThread() => new SchedulerThreadAwaitable(this);

        /// <summary>Runs every task that is due; tasks added meanwhile wait for the next call.</summary>
        public void RunDue()
        {
            // now is read once, so tasks inserted while this loop runs get a later due time and
            // wait for the next call; a task that reschedules itself with no delay cannot keep
            // this loop going.
            double now = clock.Elapsed.TotalSeconds;
            while (true)
            {
                Handle h;
                // The lock is held only for the peek and pop, not while the action runs, so
                // actions may insert tasks without blocking.
                lock (queue)
                {
                    if (queue.Count == 0 || queue.PeekKey() > now)
                        return;
                    h = queue.Pop();
                }
                // Skips handles that were cancelled before they came due.
                if (!h.TryStart())
                    continue;
                try
                {
                    h.Action();
                }
                catch (Exception e)
                {
                    // The exception is logged and the loop goes on, so one failing task does not
                    // stop the other due tasks.
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }
}
