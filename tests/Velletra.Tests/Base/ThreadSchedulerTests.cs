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

            scheduler.InsertTask(0.10, () => { order.Add("late"); done.SetResult(true); }, "late");
            var cancelled = scheduler.InsertTask(0.05, () => order.Add("cancelled"), "cancelled");
            scheduler.InsertTask(0.02, () => order.Add("early"), "early");
            scheduler.InsertTaskImmediate(() => order.Add("now"), "now");
            Assert.True(cancelled.Cancel());

            await done.Task.WaitAsync(System.TimeSpan.FromSeconds(5));
            Assert.Equal(new[] { "now", "early", "late" }, order);
            Assert.True(cancelled.IsCompleted);
            Assert.False(cancelled.Cancel());

            Assert.False(scheduler.IsInSchedulerThread());
            await scheduler.ToSchedulerThread();
            Assert.True(scheduler.IsInSchedulerThread());
        }
    }
}
