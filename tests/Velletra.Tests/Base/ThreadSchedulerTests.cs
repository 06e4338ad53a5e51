using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Scheduler;
using Xunit;

namespace Velletra.Tests.Base
{
    public class ThreadSchedulerTests
    {
        [Fact]
        public async Task TasksRunByDueTimeOnTheSchedulerThreadAndCancelledOnesNever()
        {
            using var scheduler = new ThreadScheduler("test");
            var order = new List<string>();
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Assert.False(scheduler.IsInSchedulerThread());
            await scheduler.ToSchedulerThread();
            Assert.True(scheduler.IsInSchedulerThread());

            // Inserted while this task holds the scheduler's thread: none runs before the cancel, and
            // a fifth of a second between due times orders them whatever the machine's load.
            scheduler.InsertTask(0.6, () => { order.Add("late"); done.SetResult(true); }, "late");
            var cancelled = scheduler.InsertTask(0.4, () => order.Add("cancelled"), "cancelled");
            scheduler.InsertTask(0.2, () => order.Add("early"), "early");
            scheduler.InsertTaskImmediate(() => order.Add("now"), "now");
            Assert.True(cancelled.Cancel());

            await done.Task.WaitAsync(System.TimeSpan.FromSeconds(5));
            Assert.Equal(new[] { "now", "early", "late" }, order);
            Assert.True(cancelled.IsCompleted);
            Assert.False(cancelled.Cancel());
        }
    }
}
