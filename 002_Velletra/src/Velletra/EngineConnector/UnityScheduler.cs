/*
 * Runs queued work on Unity's main thread, once per frame. Immediate and timed work goes to a
 * lazily created MainThreadBaseScheduler, and frame-delayed work goes to a private list. Update
 * drains both, base scheduler first. The task variants wrap actions so their result, exception or
 * cancellation lands on a returned Task. Worker-thread variants simply use the thread pool, and
 * coroutines run on this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.Base.Scheduler;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// The app's <see cref="IUnityScheduler"/>: a MonoBehaviour whose Update runs the work queued for
    /// the main thread. The thread that creates it is taken as the main thread.
    /// </summary>
    public class UnityScheduler : MonoBehaviour, IUnityScheduler
    {
        struct FrameTask
        {
            /// <summary>
            /// The absolute frame number at or after which the action runs.
            /// </summary>
            public int Frame;
            public Action Action;
        }

        /// <summary>
        /// Field initializers run in the constructing thread, so the id is captured once at
        /// creation.
        /// </summary>
        readonly int mainThreadId = Thread.CurrentThread.ManagedThreadId;
        readonly List<FrameTask> frameTasks = new List<FrameTask>();
        MainThreadBaseScheduler baseScheduler;

        /// <summary>
        /// Built on first use. Update casts this same instance to run its due work.
        /// </summary>
        public IScheduler BaseScheduler => baseScheduler ??= new MainThreadBaseScheduler(IsInMainThread);

        public bool IsInMainThread() => Thread.CurrentThread.ManagedThreadId == mainThreadId;

        public void ExecInMainThread(Action action, string name = null)
        {
            BaseScheduler.InsertTaskImmediate(action, name);
        }

        public void ExecInMainThreadAsync(Action action, string name = null)
        {
            BaseScheduler.InsertTaskImmediate(action, name);
        }

        /// <summary>
        /// frameTasks is only touched on the main thread: from other threads the add is queued
        /// there first, which also reads Time.frameCount on the main thread. Negative counts clamp
        /// to 0. At frame 100, frames = 2 makes the action due in the first Update seeing frame 102
        /// or later.
        /// </summary>
        public void ExecInMainThreadAfterFrames(int frames, Action action, string name = null)
        {
            if (IsInMainThread())
                frameTasks.Add(new FrameTask { Frame = Time.frameCount + System.Math.Max(0, frames), Action = action });
            else
                ExecInMainThreadAsync(() => frameTasks.Add(new FrameTask { Frame = Time.frameCount + System.Math.Max(0, frames), Action = action }), name);
        }

        public IScheduledHandle ExecInMainThreadAfterDelay(float seconds, Action action, string name = null)
        {
            return BaseScheduler.InsertTask(seconds, action, name);
        }

        public Task ExecInMainThreadTask(Action action, string name = null)
        {
            return ExecInMainThreadTask<bool>(() =>
            {
                action();
                return true;
            }, name);
        }

        public Task<T> ExecInMainThreadTask<T>(Func<T> func, string name = null)
        {
            // Continuations are run asynchronously so awaiters do not resume inline inside the
            // main-thread queue step.
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            ExecInMainThread(() =>
            {
                try
                {
                    // func's exception is stored in the task instead of reaching the scheduler.
                    tcs.TrySetResult(func());
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            }, name);
            return tcs.Task;
        }

        public Task ExecInMainThreadTask(Func<Task> func, string name = null)
        {
            // The async lambda binds to the Func<Task<T>> overload, so awaited work is tracked
            // until it finishes.
            return ExecInMainThreadTask<bool>(async () =>
            {
                await func();
                return true;
            }, name);
        }

        public Task<T> ExecInMainThreadTask<T>(Func<Task<T>> func, string name = null)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The async lambda becomes an async void Action. The queued step returns at the first
            // await, and the catch blocks keep any exception from escaping it.
            ExecInMainThread(async () =>
            {
                try
                {
                    tcs.TrySetResult(await func());
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation becomes a cancelled task with the same token, not a faulted
                    // one.
                    tcs.TrySetCanceled(e.CancellationToken);
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            }, name);
            return tcs.Task;
        }

        /// <summary>
        /// Runs on the thread pool; the name takes no part.
        /// </summary>
        public Task ExecInWorkerThreadTask(Func<Task> func, string name = null) => Task.Run(func);

        public Task<T> ExecInWorkerThreadTask<T>(Func<Task<T>> func, string name = null) => Task.Run(func);

        public Task<T> ExecInWorkerThreadTask<T>(Func<T> func, string name = null) => Task.Run(func);

        public Coroutine ExecCoRoutine(IEnumerator routine) => StartCoroutine(routine);

        public void CancelCoRoutine(Coroutine routine)
        {
            // A null handle is ignored.
            if (routine != null)
                StopCoroutine(routine);
        }

        private void Update()
        {
            ((MainThreadBaseScheduler)BaseScheduler).RunDue();
            if (frameTasks.Count == 0)
                return;
            int now = Time.frameCount;
            // Due tasks are copied out and removed before any runs. An action that adds a frame
            // task does not change the list being iterated, and the new task waits for a later
            // Update.
            var due = frameTasks.FindAll(t => t.Frame <= now);
            frameTasks.RemoveAll(t => t.Frame <= now);
            foreach (var t in due)
            {
                try
                {
                    // A throwing action is logged and the remaining due actions still run.
                    t.Action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
