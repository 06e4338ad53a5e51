using System;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.Scheduler;

namespace Velletra.HoloScript.Scripting
{
    /// <summary>
    /// Runs asynchronous jobs one after another on a scheduler: a job starts on the scheduler's thread once
    /// the job before it has finished, so jobs never overlap. A failing job is logged and the next one runs.
    /// </summary>
    public class TaskSequence
    {
        private readonly IScheduler scheduler;
        private readonly object gate = new object();
        private Task last = Task.CompletedTask;

        public TaskSequence(IScheduler scheduler)
        {
            this.scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
        }

        /// <summary>Queues <paramref name="job"/>; the returned task completes when it has run.</summary>
        public Task Next(Func<Task> job)
        {
            return Next(null, job);
        }

        public Task Next(string name, Func<Task> job)
        {
            lock (gate)
            {
                last = Run(last, name, job);
                return last;
            }
        }

        private async Task Run(Task previous, string name, Func<Task> job)
        {
            try
            {
                await previous.ConfigureAwait(false);
            }
            catch
            {
                // The previous job has already been logged.
            }
            await scheduler.ToSchedulerThread();
            try
            {
                await job();
            }
            catch (Exception ex)
            {
                DebugOutput.Error($"Task sequence job {name ?? "(unnamed)"} failed: {ex}");
            }
        }
    }
}
