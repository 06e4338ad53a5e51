/*
 * Schedules process tasks through a waiting list guarded by its own lock. Enqueue adds an entry
 * and counts it as incomplete. Pump then takes the highest-priority entries while fewer than
 * parallelism are running and hands each to Start. Start executes the task on the chosen thread
 * and registers Finished as its continuation. Finished frees a slot, lowers the incomplete count
 * and pumps again, so the queue keeps draining as tasks end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// Runs enqueued process tasks, at most <c>parallelism</c> at a time, once
    /// <see cref="BeginIssuing"/> was called. The waiting task with the highest priority goes
    /// first (equal priorities in enqueue order); tasks cancelled while waiting are skipped.
    /// With <c>useThreadPool</c> tasks start on the thread pool; otherwise they start on the
    /// synchronization context that called <see cref="BeginIssuing"/> (e.g. the main thread), or
    /// inline when there is none.
    /// </summary>
    public class ProcessPipeline<T> : IProcessPipeline<T>
    {
        class Entry
        {
            public ProcessTask<T> Task;
            public IReadonlySetting<int> Priority;
            public long Order;
        }

        readonly int parallelism;
        readonly bool useThreadPool;
        readonly List<Entry> waiting = new List<Entry>();
        /// <summary>
        /// Published copy of incompleteCount. It counts tasks from Enqueue until they finish or are
        /// skipped, waiting ones included.
        /// </summary>
        readonly Setting<int> incomplete = new Setting<int>(0);
        readonly object countSync = new object();
        SynchronizationContext context;
        bool issuing;
        int running;
        int incompleteCount;
        long order;

        public ProcessPipeline(int parallelism, bool useThreadPool, string name)
        {
            if (parallelism < 1)
                throw new ArgumentOutOfRangeException(nameof(parallelism));
            this.parallelism = parallelism;
            this.useThreadPool = useThreadPool;
            Name = name;
        }

        public string Name { get; }

        public IReadonlySetting<int> IncompleteTasks => incomplete;

        /// <summary>Starts running the queue (tasks enqueued before wait until then).</summary>
        public void BeginIssuing()
        {
            lock (waiting)
            {
                issuing = true;
                // The caller's context is captured here and later used to start tasks when
                // useThreadPool is false.
                context = SynchronizationContext.Current;
            }
            Pump();
        }

        public void Enqueue(ProcessTask<T> task, IReadonlySetting<int> priority = null)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            lock (waiting)
                waiting.Add(new Entry { Task = task, Priority = priority, Order = order++ });
            ChangeIncomplete(1);
            Pump();
        }

        void Pump()
        {
            while (true)
            {
                Entry next = null;
                lock (waiting)
                {
                    // Nothing starts before BeginIssuing or while all slots are busy.
                    if (!issuing || running >= parallelism || waiting.Count == 0)
                        return;
                    // Priority is read now, not at enqueue, so a priority setting changed while
                    // waiting takes effect. The strict > keeps the earliest entry among equals.
                    // Example: with parallelism 2 and priorities 1, 5 and 5 waiting, the two 5s
                    // start and the 1 waits for a free slot.
                    foreach (var e in waiting)
                    {
                        if (next == null || PriorityOf(e) > PriorityOf(next))
                            next = e;
                    }
                    // The entry is removed and counted as running under the same lock, so
                    // concurrent Pump calls never start more than parallelism tasks.
                    waiting.Remove(next);
                    // A task that has already completed, such as one cancelled while waiting, is
                    // dropped without running and only lowers the incomplete count.
                    if (next.Task.Task.IsCompleted)
                        next = null;
                    else
                        running++;
                }
                if (next == null)
                {
                    ChangeIncomplete(-1);
                    continue;
                }
                Start(next.Task);
            }
        }

        /// <summary>
        /// An entry without a priority setting counts as 0.
        /// </summary>
        static int PriorityOf(Entry e) => e.Priority?.Value ?? 0;

        void Start(ProcessTask<T> task)
        {
            Action run = () =>
            {
                Task t;
                try
                {
                    t = task.Execute();
                }
                catch (Exception e)
                {
                    // If Execute throws, the task is reported and cancelled and its own Task is
                    // used, so the continuation still runs Finished and the slot is freed.
                    task.Messages.Error($"Pipeline '{Name}' could not start '{task.Name}'", e);
                    task.Cancel();
                    t = task.Task;
                }
                // ExecuteSynchronously runs Finished on the thread that completes the task.
                t.ContinueWith(_ => Finished(), TaskContinuationOptions.ExecuteSynchronously);
            };
            SynchronizationContext ctx;
            lock (waiting)
                ctx = context;
            // Posting is skipped when already on the captured context, and with no context the
            // task runs on the calling thread.
            if (useThreadPool)
                System.Threading.Tasks.Task.Run(run);
            else if (ctx != null && ctx != SynchronizationContext.Current)
                ctx.Post(_ => run(), null);
            else
                run();
        }

        void Finished()
        {
            lock (waiting)
                running--;
            ChangeIncomplete(-1);
            Pump();
        }

        void ChangeIncomplete(int delta)
        {
            // Its own lock keeps each published value matching the counter, in order.
            lock (countSync)
            {
                incompleteCount += delta;
                incomplete.Value = incompleteCount;
            }
        }
    }
}
