using System;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// Announces every process task created, so loggers and error reporting can watch them all.
    /// </summary>
    public static class ProcessTaskGlobalHook
    {
        public static event EventHandler<IProcessTask> NewTaskCreatedEvent;

        internal static void RaiseNewTask(IProcessTask task)
        {
            var handlers = NewTaskCreatedEvent;
            if (handlers == null)
                return;
            foreach (EventHandler<IProcessTask> h in handlers.GetInvocationList())
            {
                try
                {
                    h(null, task);
                }
                catch (Exception e)
                {
                    Core.DebugOutput.Error($"NewTaskCreatedEvent listener failed: {e}");
                }
            }
        }
    }
}
