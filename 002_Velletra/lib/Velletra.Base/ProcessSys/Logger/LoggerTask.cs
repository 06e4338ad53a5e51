namespace Velletra.Base.ProcessSys.Logger
{
    /// <summary>
    /// Long-lived, work-free process tasks used only as named logs: their messages and progress
    /// reach every task listener (e.g. <see cref="ProcessTaskLogger"/>).
    /// </summary>
    public static class LoggerTask
    {
        /// <summary>A new running log task called <paramref name="name"/>.</summary>
        public static IProcessFeedback LogTask(string name)
        {
            var task = new ProcessTask<bool>(name);
            task.StartWithoutWork();
            return task;
        }
    }
}
