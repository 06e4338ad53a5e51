// Stand-in for UnityEngine.Debug (Unity engine): logging to the console; every message also goes
// to Application.logMessageReceived(Threaded).
using System;
using System.Diagnostics;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        sealed class ConsoleLogHandler : ILogHandler
        {
            public void LogFormat(LogType logType, Object context, string format, params object[] args)
            {
                string message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
                // Plain Log messages always get an empty stack trace here, whereas Unity by
                // default attaches a script stack trace to them as well.
                Write(logType, message, logType == LogType.Log ? string.Empty : new StackTrace(3, false).ToString());
            }

            public void LogException(Exception exception, Object context)
            {
                Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
            }
        }

        static readonly object s_Lock = new object();
        static readonly ILogger s_Logger = new Logger(new ConsoleLogHandler());

        static void Write(LogType type, string message, string stackTrace)
        {
            if (Application.GetStackTraceLogType(type) == StackTraceLogType.None) stackTrace = string.Empty;
            lock (s_Lock)
            {
                string prefix = type == LogType.Log ? string.Empty : "[" + type + "] ";
                if (type == LogType.Log) Console.Out.WriteLine(prefix + message);
                else Console.Error.WriteLine(prefix + message);
            }
            Application.RaiseLogMessage(message, stackTrace, type);
        }

        public static void Log(object message) { s_Logger.Log(LogType.Log, message); }
        public static void LogWarning(object message) { s_Logger.Log(LogType.Warning, message); }
        public static void LogError(object message) { s_Logger.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { s_Logger.Log(LogType.Error, message, context); }
        public static void LogException(Exception exception) { s_Logger.LogException(exception, null); }
        public static void LogException(Exception exception, Object context) { s_Logger.LogException(exception, context); }
    }
}
