using System;
using System.Threading;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// One message a process raised: its category ("error", "warning", "info", "debug", ...),
    /// the text, the thread and code location it came from and the stack (or exception) behind it.
    /// </summary>
    public class MessageReport
    {
        public string category;
        public string message;
        public Thread threadSource;
        public string sourceLocation;
        public string originatingStack;
        public Exception exception;
        public DateTime timeUtc;

        public override string ToString() => $"{category}: {message}";
    }
}
