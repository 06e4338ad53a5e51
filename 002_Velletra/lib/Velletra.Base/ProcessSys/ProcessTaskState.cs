namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// Where a <see cref="ProcessTask{T}"/> is in its life.
    /// </summary>
    public enum ProcessTaskState
    {
        /// <summary>Created (and perhaps set up), not started.</summary>
        Pending,
        /// <summary>Started: waiting for the task it was set up after, or doing its work.</summary>
        Running,
        Completed,
        Faulted,
        Cancelled,
    }
}
