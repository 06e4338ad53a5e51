using System;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// A named unit of work with messages, progress, cancellation and a result. Set it up with
    /// the work (<see cref="Setup(Func{IProcessFeedback, Task{T}}, ProgressStep)"/>), hand out
    /// handles (<see cref="GenerateHandle"/>), then start it once (<see cref="Execute"/>, or a
    /// <see cref="ProcessPipeline{T}"/> does). An exception in the work faults the task and is
    /// added to its messages; an <see cref="OperationCanceledException"/> cancels it. When every
    /// handle handed out has been released before the task ends, it is cancelled.
    /// </summary>
    public class ProcessTask<T> : IProcessTask, IProcessFeedback
    {
        readonly TaskCompletionSource<T> completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Setting<ProcessTaskState> state = new Setting<ProcessTaskState>(ProcessTaskState.Pending);
        readonly object sync = new object();
        Func<IProcessFeedback, Task<T>> work;
        ProgressStep step;
        IProcessTaskHandle after;
        int started;
        int handles;

        public ProcessTask(string name)
        {
            Name = name;
            ProcessTaskGlobalHook.RaiseNewTask(this);
        }

        public string Name { get; }

        public ProcessMessages Messages { get; } = new ProcessMessages();

        public ProgressTracker Progress { get; } = new ProgressTracker();

        public CancellationToken CancelToken => cancel.Token;

        public IReadonlySetting<ProcessTaskState> ProcessState => state;

        /// <summary>Ends with the work's result, fault or cancellation.</summary>
        public Task<T> Task => completion.Task;

        public void Setup(Func<IProcessFeedback, Task<T>> work, ProgressStep step)
        {
            if (Volatile.Read(ref started) != 0)
                throw new InvalidOperationException($"Process task '{Name}' was already started");
            this.work = work ?? throw new ArgumentNullException(nameof(work));
            this.step = step;
        }

        public void Setup(Func<Task<T>> work, ProgressStep step)
        {
            if (work == null)
                throw new ArgumentNullException(nameof(work));
            Setup(_ => work(), step);
        }

        /// <summary>
        /// As <see cref="Setup(Func{IProcessFeedback, Task{T}}, ProgressStep)"/>, but the work only
        /// starts once <paramref name="previous"/> has ended (in any way); null means no wait.
        /// </summary>
        public void SetupAfter(IProcessTaskHandle previous, Func<IProcessFeedback, Task<T>> work, ProgressStep step)
        {
            Setup(work, step);
            after = previous;
        }

        public IProcessTaskHandle<T> GenerateHandle()
        {
            Interlocked.Increment(ref handles);
            return new Handle(this);
        }

        /// <summary>
        /// Starts the work on the calling thread (it runs there until its first await). Later
        /// calls only return the task. Throws when the task was not set up.
        /// </summary>
        public Task<T> Execute()
        {
            if (work == null)
                throw new InvalidOperationException($"Process task '{Name}' was not set up");
            if (Interlocked.Exchange(ref started, 1) != 0)
                return completion.Task;
            _ = Run();
            return completion.Task;
        }

        /// <summary>
        /// Asks the work to stop (through <see cref="CancelToken"/>). A task not yet running ends
        /// as cancelled at once; a running one ends when its work returns.
        /// </summary>
        public void Cancel()
        {
            if (completion.Task.IsCompleted)
                return;
            try
            {
                cancel.Cancel();
            }
            catch (AggregateException e)
            {
                Messages.Warning("A cancellation callback failed", e);
            }
            ProcessTaskState s;
            lock (sync)
                s = state.Value;
            if (s == ProcessTaskState.Pending)
                FinishCancelled();
        }

        async Task Run()
        {
            try
            {
                if (after != null)
                {
                    SetState(ProcessTaskState.Running);
                    var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    using (cancel.Token.Register(() => cancelled.TrySetResult(true)))
                    {
                        try
                        {
                            await System.Threading.Tasks.Task.WhenAny(after.Task, cancelled.Task);
                        }
                        catch
                        {
                            // The previous task's outcome does not matter, only that it ended.
                        }
                    }
                }
                if (cancel.IsCancellationRequested || completion.Task.IsCompleted)
                {
                    FinishCancelled();
                    return;
                }
                SetState(ProcessTaskState.Running);
                T result;
                using (step != null ? Progress.Push(step) : null)
                {
                    result = await work(this);
                }
                lock (sync)
                {
                    if (completion.Task.IsCompleted)
                        return;
                    state.Value = ProcessTaskState.Completed;
                }
                Progress.MarkComplete();
                completion.TrySetResult(result);
            }
            catch (OperationCanceledException)
            {
                FinishCancelled();
            }
            catch (Exception e)
            {
                Messages.Error($"Process '{Name}' failed", e);
                lock (sync)
                {
                    if (completion.Task.IsCompleted)
                        return;
                    state.Value = ProcessTaskState.Faulted;
                }
                Progress.MarkComplete();
                completion.TrySetException(e);
            }
        }

        void SetState(ProcessTaskState s)
        {
            lock (sync)
            {
                if (!completion.Task.IsCompleted)
                    state.Value = s;
            }
        }

        void FinishCancelled()
        {
            lock (sync)
            {
                if (completion.Task.IsCompleted || state.Value == ProcessTaskState.Cancelled)
                    return;
                state.Value = ProcessTaskState.Cancelled;
            }
            Progress.MarkComplete();
            completion.TrySetCanceled();
        }

        public async Task<TOther> FollowMessagesAndProgressOfAndAwait<TOther>(IProcessTaskHandle<TOther> handle, float initialProgress = 0f)
        {
            if (handle == null)
                throw new ArgumentNullException(nameof(handle));
            return await FollowAndAwait(this, handle, initialProgress);
        }

        /// <summary>The work shared by every <see cref="IProcessFeedback.FollowMessagesAndProgressOfAndAwait"/>.</summary>
        internal static async Task<TOther> FollowAndAwait<TOther>(IProcessFeedback into, IProcessTaskHandle<TOther> handle, float initialProgress)
        {
            ListItemAddedDelegate<MessageReport> onAdded = (list, item, index) => into.Messages?.Add(item);
            var source = handle.Messages?.Messages;
            if (source != null)
            {
                lock (source)
                {
                    foreach (var m in source)
                        into.Messages?.Add(m);
                    source.ItemAddedEvent += onAdded;
                }
            }
            IDisposable progressHook = null;
            Action<ProgressSnapshot> onProgress = s =>
                into.Progress?.UpdateCurrentStep(initialProgress + (1 - initialProgress) * s.overallProgress, s.currentTask);
            into.Progress?.UpdateCurrentStep(initialProgress);
            if (handle.Progress is ProgressTracker tracker)
                progressHook = tracker.Subscribe(onProgress, 0.05f);
            try
            {
                return await handle.Task;
            }
            finally
            {
                if (source != null)
                    source.ItemAddedEvent -= onAdded;
                progressHook?.Dispose();
            }
        }

        void HandleReleased()
        {
            if (Interlocked.Decrement(ref handles) == 0)
                Cancel();
        }

        /// <summary>Marks a task without work as running (a log-only task, see LoggerTask).</summary>
        internal void StartWithoutWork()
        {
            Interlocked.Exchange(ref started, 1);
            SetState(ProcessTaskState.Running);
        }

        public override string ToString() => $"{Name} [{state.Value}]";

        class Handle : IProcessTaskHandle<T>
        {
            readonly ProcessTask<T> owner;
            int released;

            public Handle(ProcessTask<T> owner)
            {
                this.owner = owner;
            }

            public Task<T> Task => owner.Task;
            Task IProcessTaskHandle.Task => owner.Task;
            public IProgressStatusView Progress => owner.Progress;
            public ProcessMessages Messages => owner.Messages;
            public IReadonlySetting<ProcessTaskState> ProcessState => owner.ProcessState;

            public void Release()
            {
                if (Interlocked.Exchange(ref released, 1) == 0)
                    owner.HandleReleased();
            }
        }
    }
}
