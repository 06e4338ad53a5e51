using System;

namespace Velletra.Base.Core
{
    /// <summary>A message raised through <see cref="DebugOutput"/>.</summary>
    public delegate void DebugMessageEventDelegate(string category, string message);

    /// <summary>
    /// The program's engine-free log: every message has a category ("error", "warning", "info",
    /// "log", "verbose", "print", ...) and goes to the <see cref="MessageEvent"/> listeners (the
    /// app routes them into Unity logging, alerts and log files). With no listener the message is
    /// written to the console's error stream so nothing is lost before the app hooks in.
    /// </summary>
    public static class DebugOutput
    {
        public static event DebugMessageEventDelegate MessageEvent;

        /// <summary>Raises a message of any category.</summary>
        public static void Out(string category, string message)
        {
            var handlers = MessageEvent;
            if (handlers == null)
            {
                Console.Error.WriteLine($"[{category}] {message}");
                return;
            }
            foreach (DebugMessageEventDelegate h in handlers.GetInvocationList())
            {
                try
                {
                    h(category, message);
                }
                catch (Exception e)
                {
                    // A failing listener must not break logging for the others or the caller.
                    Console.Error.WriteLine($"[DebugOutput] listener failed on '{category}': {e}");
                }
            }
        }

        public static void Error(string message) => Out("error", message);

        public static void Warning(string message) => Out("warning", message);

        public static void Info(string message) => Out("info", message);

        public static void Log(string message) => Out("log", message);

        public static void Verbose(string message) => Out("verbose", message);
    }
}
