namespace Velletra.Base.Scheduler
{
    /// <summary>
    /// A task placed on an <see cref="IScheduler"/>.
    /// </summary>
    public interface IScheduledHandle
    {
        /// <summary>True once the task has run or was cancelled.</summary>
        bool IsCompleted { get; }

        /// <summary>Stops the task from running; false when it already ran or was cancelled.</summary>
        bool Cancel();
    }
}
