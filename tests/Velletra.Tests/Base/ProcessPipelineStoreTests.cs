/*
 * Exercises the Base process system. ProcessPipelineStore shares one run of work per key among
 * several requests and hands out handles that carry progress, result, messages and release.
 * ProcessPipeline starts queued ProcessTasks by priority within its parallelism. DoublingStore
 * holds its work at a known point with two completion sources: HalfWay is signalled once progress
 * has been reported, and the work stays blocked until the test completes Gate. Release records
 * every value the store gives back, so tests can see exactly when the last holder lets go.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Xunit;

namespace Velletra.Tests.Base
{
    public class ProcessPipelineStoreTests
    {
        /// <summary>A store whose work waits for the test to release it, then doubles the key (or fails on negative keys).</summary>
        class DoublingStore : ProcessPipelineStore<int, string>
        {
            /// <summary>
            /// Incremented with Interlocked because Process may run on pool threads.
            /// </summary>
            public int ProcessCalls;
            /// <summary>
            /// Guarded by a lock in Release, since releases may come from any thread.
            /// </summary>
            public readonly List<string> Released = new List<string>();
            /// <summary>
            /// Completing these sources does not run the awaiting code inline on the completing
            /// thread, because continuations run asynchronously.
            /// </summary>
            public readonly TaskCompletionSource<bool> Gate = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            public readonly TaskCompletionSource<bool> HalfWay = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            /// <summary>
            /// A pipeline that runs two tasks at once, issuing from the constructor, so each
            /// request starts as soon as it is made.
            /// </summary>
            public DoublingStore() : base(new ProcessPipeline<string>(2, true, "test"))
            {
                pipeline.BeginIssuing();
            }

            protected override ProgressStep DescribeTask(int k, string providedDescription) => new ProgressStep("Double", providedDescription);

            protected override async Task<string> Process(int k, IProcessFeedback pf)
            {
                Interlocked.Increment(ref ProcessCalls);
                // The pushed step covers 0 to 0.5 of the whole, so reporting 0.5 inside it gives
                // 0.25 overall, which the first test checks.
                using (pf.Progress.Push(new ProgressStep("first half", "", new Span(0f, 0.5f))))
                {
                    pf.Progress.UpdateCurrentStep(0.5f, "busy");
                    HalfWay.TrySetResult(true);
                    // Awaiting Gate inside the using block keeps the step pushed while the work is
                    // blocked.
                    await Gate.Task;
                }
                // The negative-key check comes after the gate, so a failing key still reports
                // progress first.
                if (k < 0)
                    throw new InvalidOperationException("negative key");
                return (k * 2).ToString();
            }

            protected override void Release(int k, string v)
            {
                lock (Released)
                    Released.Add(v);
            }
        }

        [Fact]
        public async Task SharedRequestRunsOnceReportsProgressAndReleasesWithLastHolder()
        {
            var store = new DoublingStore();
            var a = store.Request(21, "first");
            // The same key twice: the second request joins the first one's work, so Process runs
            // only once.
            var b = store.Request(21, "second");

            await store.HalfWay.Task;
            // Half of a step covering the first half of the work.
            Assert.Equal(0.25f, a.Progress.CurrentSnapshot.overallProgress, 3);
            // currentTask joins the task description, the pushed step's name and the status as
            // "Double > first half: busy".
            Assert.Equal("Double > first half: busy", a.Progress.CurrentSnapshot.currentTask);
            Assert.False(a.Progress.IsComplete);

            store.Gate.SetResult(true);
            Assert.Equal("42", await a.Task);
            Assert.Equal("42", await b.Task);
            Assert.Equal(1, store.ProcessCalls);
            Assert.True(b.Progress.IsComplete);
            Assert.Equal(1f, b.Progress.CurrentSnapshot.overallProgress);

            // One handle still holds the value, so nothing is released yet; only the last release
            // calls Release and empties the store.
            a.Release();
            Assert.Empty(store.Released);
            b.Release();
            Assert.Equal(new[] { "42" }, store.Released);
            Assert.Equal(0, store.Count);
        }

        [Fact]
        public async Task FailureFaultsTheHandleRecordsAnErrorAndIsRetriedByTheNextRequest()
        {
            var store = new DoublingStore();
            // Opening the gate first lets the work run straight through to the throw.
            store.Gate.SetResult(true);
            var h = store.Request(-1, "bad");

            await Assert.ThrowsAsync<InvalidOperationException>(() => h.Task);
            Assert.Equal(ProcessTaskState.Faulted, h.ProcessState.Value);
            Assert.Contains(h.Messages.Messages, m => m.category == "error" && m.message.Contains("negative key"));

            // A failed entry is not kept: the next request for the same key runs Process again, so
            // ProcessCalls reaches 2.
            var again = store.Request(-1, "bad again");
            await Assert.ThrowsAsync<InvalidOperationException>(() => again.Task);
            Assert.Equal(2, store.ProcessCalls);
        }

        [Fact]
        public async Task PipelineRunsHigherPriorityFirstWithinItsParallelism()
        {
            // A parallelism of 1 runs one task at a time, so the start order is the priority
            // order.
            var pipeline = new ProcessPipeline<int>(1, true, "serial");
            var order = new List<int>();
            ProcessTask<int> Make(int n)
            {
                var t = new ProcessTask<int>("t" + n);
                t.Setup(async () =>
                {
                    lock (order)
                        order.Add(n);
                    await Task.Yield();
                    return n;
                }, new ProgressStep("t", "t"));
                return t;
            }

            var tasks = new[] { Make(1), Make(2), Make(3) };
            // Priorities 0, 1 and 5 are given as Setting values. Nothing has been issued yet, so
            // all three stay queued and IncompleteTasks reads 3.
            pipeline.Enqueue(tasks[0], new Velletra.Base.Settings.Setting<int>(0));
            pipeline.Enqueue(tasks[1], new Velletra.Base.Settings.Setting<int>(1));
            pipeline.Enqueue(tasks[2], new Velletra.Base.Settings.Setting<int>(5));
            Assert.Equal(3, pipeline.IncompleteTasks.Value);

            pipeline.BeginIssuing();
            await Task.WhenAll(tasks[0].Task, tasks[1].Task, tasks[2].Task);
            // The tasks can finish before the pipeline's count drops, so the count is polled.
            await WaitFor(() => pipeline.IncompleteTasks.Value == 0);

            // The highest priority starts first: task 3 (priority 5), then task 2 (1), then task 1
            // (0).
            Assert.Equal(new[] { 3, 2, 1 }, order);
        }

        [Fact]
        public async Task ReleasingEveryHandleCancelsAndTheNextTaskWaitsForIt()
        {
            var gate = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var first = new ProcessTask<bool>("first");
            first.Setup(async pf =>
            {
                // Waits for the gate, which is never completed, or for cancellation; a delay of
                // Infinite ends only when the token is cancelled.
                await Task.WhenAny(gate.Task, Task.Delay(Timeout.Infinite, pf.CancelToken));
                // WhenAny does not throw for the cancelled delay, so the token is checked here to
                // turn cancellation into an exception.
                pf.CancelToken.ThrowIfCancellationRequested();
                return true;
            }, new ProgressStep("first", "first"));
            // This handle is the task's only holder, so releasing it below leaves no holder and
            // cancels the work.
            var firstHandle = first.GenerateHandle();
            _ = first.Execute();

            var second = new ProcessTask<bool>("second");
            // SetupAfter ties second to firstHandle. Its work reports whether first's task had
            // finished by the time it ran, and the last assert shows it had, even though first
            // ended cancelled.
            second.SetupAfter(firstHandle, pf => Task.FromResult(first.Task.IsCompleted), new ProgressStep("second", "second"));
            _ = second.Execute();
            // While waiting for first, second already counts as Running.
            Assert.Equal(ProcessTaskState.Running, second.ProcessState.Value);

            firstHandle.Release();
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => first.Task);
            Assert.Equal(ProcessTaskState.Cancelled, first.ProcessState.Value);
            Assert.True(await second.Task);
        }

        /// <summary>
        /// Polls up to 200 times at 10 ms, about 2 seconds, then asserts once more, so a timeout
        /// fails the test.
        /// </summary>
        static async Task WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                await Task.Delay(10);
            Assert.True(condition());
        }
    }
}
