/*
 * Appends one tab-separated line per task event to a file: creation, every state change and every
 * message the task adds. HookAllTasks opens the file and subscribes to the global new-task hook.
 * Each new task then gets its own state and message handlers, and all writes go through Write
 * under one lock. Shutdown unsubscribes and closes the writer, after which Write does nothing.
 */
using System;
using System.IO;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys.Logger
{
    /// <summary>
    /// Writes the life of every process task created after <see cref="HookAllTasks"/> (state
    /// changes and messages) to a text file, one timestamped line per event.
    /// </summary>
    public class ProcessTaskLogger
    {
        readonly string path;
        readonly object sync = new object();
        StreamWriter writer;
        bool hooked;

        public ProcessTaskLogger(string path)
        {
            this.path = path;
        }

        public void HookAllTasks()
        {
            lock (sync)
            {
                // A second call returns at once, so the file is opened and the hook subscribed
                // only once while hooked.
                if (hooked)
                    return;
                hooked = true;
                var dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                // The file is opened in append mode with AutoFlush, so earlier runs are kept and
                // each line reaches the file as soon as it is written.
                writer = new StreamWriter(path, true) { AutoFlush = true };
            }
            ProcessTaskGlobalHook.NewTaskCreatedEvent += OnNewTask;
        }

        /// <summary>Stops logging and closes the file.</summary>
        public void Shutdown()
        {
            ProcessTaskGlobalHook.NewTaskCreatedEvent -= OnNewTask;
            lock (sync)
            {
                hooked = false;
                writer?.Dispose();
                writer = null;
            }
        }

        void OnNewTask(object sender, IProcessTask task)
        {
            Write(task, "created");
            SettingChangeEvent<ProcessTaskState> onState = null;
            // The handler removes itself once the task reaches Completed, Faulted or Cancelled.
            // onState is assigned after its declaration so the lambda can refer to itself.
            onState = (now, before) =>
            {
                Write(task, $"{before} -> {now}");
                if (now == ProcessTaskState.Completed || now == ProcessTaskState.Faulted || now == ProcessTaskState.Cancelled)
                    task.ProcessState.ChangedEvent -= onState;
            };
            task.ProcessState.ChangedEvent += onState;
            task.Messages.Messages.ItemAddedEvent += (list, report, index) =>
                Write(task, $"{report.category}: {report.message} @{report.sourceLocation}");
        }

        void Write(IProcessTask task, string text)
        {
            lock (sync)
                writer?.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}\t{task.Name}\t{text}");
        }
    }
}
