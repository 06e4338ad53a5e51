namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// The state of a process's progress at one moment.
    /// </summary>
    public struct ProgressSnapshot
    {
        /// <summary>The whole process's progress, 0..1.</summary>
        public float overallProgress;

        /// <summary>What the process is doing now: the open step names, outermost first, then the innermost status.</summary>
        public string currentTask;

        public ProgressSnapshot(float overallProgress, string currentTask)
        {
            this.overallProgress = overallProgress;
            this.currentTask = currentTask;
        }

        public override string ToString() => $"{overallProgress:P0} {currentTask}";
    }
}
