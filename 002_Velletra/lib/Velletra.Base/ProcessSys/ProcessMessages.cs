/*
 * Collects a process's messages as MessageReport records in a NotifyList. Each level method lets
 * the compiler fill in the caller's file and line and passes a category string to Add. Add builds
 * the report with the thread, the stack and the UTC time, then the report goes through the single
 * locked Add.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// The messages of one process, in the order raised. Safe to add to from any thread.
    /// </summary>
    public class ProcessMessages
    {
        public NotifyList<MessageReport> Messages { get; } = new NotifyList<MessageReport>();

        /// <summary>Adds a report (e.g. one forwarded from another process).</summary>
        public void Add(MessageReport report)
        {
            // Null reports are ignored.
            if (report == null)
                return;
            // Holding the lock on the list across Add means its ItemAdded handlers for one report
            // run before another thread's report is added.
            lock (Messages)
            {
                Messages.Add(report);
            }
        }

        public MessageReport Add(string category, string message, Exception exception,
            string callerFile, int callerLine)
        {
            var report = new MessageReport
            {
                category = category,
                message = exception == null ? message : message + " (" + exception.Message + ")",
                exception = exception,
                threadSource = Thread.CurrentThread,
                sourceLocation = callerFile + ":" + callerLine,
                originatingStack = exception?.ToString() ?? Environment.StackTrace,
                timeUtc = DateTime.UtcNow,
            };
            Add(report);
            return report;
        }

        public void Error(string message, Exception exception = null,
            [CallerFilePath] string file = "", [CallerLineNumber] int line = 0) => Add("error", message, exception, file, line);

        public void Warning(string message, Exception exception = null,
            [CallerFilePath] string file = "", [CallerLineNumber] int line = 0) => Add("warning", message, exception, file, line);

        public void Info(string message,
            [CallerFilePath] string file = "", [CallerLineNumber] int line = 0) => Add("info", message, null, file, line);

        /// <summary>Debug-level information (not shown to users).</summary>
        public void DInfo(string message,
            [CallerFilePath] string file = "", [CallerLineNumber] int line = 0) => Add("debug", message, null, file, line);

        /// <summary>A debug-level warning (logged, never raised as an alert).</summary>
        public void DWarning(string message,
            [CallerFilePath] string file = "", [CallerLineNumber] int line = 0) => Add("debugWarning", message, null, file, line);
    }
}
