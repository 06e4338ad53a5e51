/*
 * Runs actions on one dedicated background thread at due times measured on a Stopwatch. InsertTask
 * puts a Handle into a min-heap keyed by due milliseconds and pulses the thread. Run sleeps until
 * the earliest key is due or it is woken, pops the handle and runs its action unless it was
 * cancelled. The heap, its lock and the stopping flag are shared between callers and that thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Velletra.Base.Collections;
using Velletra.Base.Core;

namespace Velletra.Base.Scheduler
{
    /// <summary>
    /// An <see cref="IScheduler"/> with its own background thread. Due tasks run in the order of
    /// their due time (insertion order for equal times); an exception in a task is reported
    /// through <see cref="DebugOutput"/> and does not stop the scheduler.
    /// </summary>
    public class ThreadScheduler : IScheduler, IDisposable
    {
        class Handle : IScheduledHandle
        {
            public Action Action;
            /// <summary>
            /// State only moves away from 0: to 1 when started or to 2 when cancelled, so Cancel
            /// and TryStart cannot both succeed.
            /// </summary>
            int state; // 0 pending, 1 ran or running, 2 cancelled

            public Handle(Action action, string name)
            {
                Action = action;
                Name = name;
            }

            public string Name { get; }

            public bool IsCompleted => Volatile.Read(ref state) != 0;

            public bool Cancel() => Interlocked.CompareExchange(ref state, 2, 0) == 0;

            public bool TryStart() => Interlocked.CompareExchange(ref state, 1, 0) == 0;
        }

        readonly MinHeap<Handle> queue = new MinHeap<Handle>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Thread thread;
        bool stopping;

        public ThreadScheduler(string name = "Scheduler")
        {
            thread = new Thread(Run) { IsBackground = true, Name = name };
            thread.Start();
        }

        public IScheduledHandle InsertTask(double delaySeconds, Action action, string name = null)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var h = new Handle(action, name);
            lock (queue)
            {
                // The key is in milliseconds since the scheduler was created, and negative delays
                // count as 0. Example: at 4200 ms a delay of 0.8 s gives key 5000.
                queue.Insert(clock.Elapsed.TotalMilliseconds + System.Math.Max(0, delaySeconds) * 1000.0, h);
                // Wakes Run so it recomputes its wait when the new task is due earlier than the
                // one it sleeps for.
                Monitor.PulseAll(queue);
            }
            return h;
        }

        public IScheduledHandle InsertTaskImmediate(Action action, string name = null) => InsertTask(0, action, name);

        public bool IsInSchedulerThread() => Thread.CurrentThread == thread;

        public SchedulerThreadAwaitable ToSchedulerThread() => new SchedulerThreadAwaitable(this);

        /// <summary>Stops the thread; tasks not yet run are dropped.</summary>
        public void Dispose()
        {
            lock (queue)
            {
                stopping = true;
                // Run returns at its next check; an action that is already running finishes first.
                Monitor.PulseAll(queue);
            }
        }

        void Run()
        {
            while (true)
            {
                Handle next;
                lock (queue)
                {
                    while (true)
                    {
                        if (stopping)
                            return;
                        if (queue.Count > 0)
                        {
                            var wait = queue.PeekKey() - clock.Elapsed.TotalMilliseconds;
                            if (wait <= 0)
                                break;
                            // The wait is clamped because Monitor.Wait rejects timeouts above
                            // int.MaxValue milliseconds.
                            Monitor.Wait(queue, TimeSpan.FromMilliseconds(System.Math.Min(wait, int.MaxValue)));
                        }
                        else
                        {
                            Monitor.Wait(queue);
                        }
                    }
                    next = queue.Pop();
                }
                // A cancelled handle stays in the heap and is discarded here when it comes due.
                if (!next.TryStart())
                    continue;
                try
                {
                    next.Action();
                }
                catch (Exception e)
                {
                    DebugOutput.Error($"Scheduled task '{next.Name}' failed: {e}");
                }
            }
        }
    }
}
