using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.Base.Scheduler;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Hands work to Unity's main thread (run from the scheduler's Update) or to worker threads.
    /// </summary>
    public interface IUnityScheduler
    {
        /// <summary>A scheduler whose thread is Unity's main thread (timed tasks, ToSchedulerThread).</summary>
        IScheduler BaseScheduler { get; }

        bool IsInMainThread();

        /// <summary>
        /// Runs the action on the main thread's next pass, also when called there, so what the caller
        /// set up in this frame (a menu's layout) is done by then.
        /// </summary>
        void ExecInMainThread(Action action, string name = null);

        /// <summary>Always queues the action for the main thread's next pass, even from the main thread.</summary>
        void ExecInMainThreadAsync(Action action, string name = null);

        /// <summary>Runs the action on the main thread once <paramref name="frames"/> frames have passed.</summary>
        void ExecInMainThreadAfterFrames(int frames, Action action, string name = null);

        /// <summary>Runs the action on the main thread after <paramref name="seconds"/>.</summary>
        IScheduledHandle ExecInMainThreadAfterDelay(float seconds, Action action, string name = null);

        Task ExecInMainThreadTask(Action action, string name = null);
        Task<T> ExecInMainThreadTask<T>(Func<T> func, string name = null);
        Task ExecInMainThreadTask(Func<Task> func, string name = null);
        Task<T> ExecInMainThreadTask<T>(Func<Task<T>> func, string name = null);

        Task ExecInWorkerThreadTask(Func<Task> func, string name = null);
        Task<T> ExecInWorkerThreadTask<T>(Func<Task<T>> func, string name = null);
        Task<T> ExecInWorkerThreadTask<T>(Func<T> func, string name = null);

        Coroutine ExecCoRoutine(IEnumerator routine);
        void CancelCoRoutine(Coroutine routine);
    }
}
