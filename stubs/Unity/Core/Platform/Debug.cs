// Stand-in for UnityEngine.Debug (Unity engine): logging to the console; every message also goes
// to Application.logMessageReceived(Threaded). Drawing helpers draw nothing.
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
                Write(logType, message, logType == LogType.Log ? string.Empty : new StackTrace(3, false).ToString());
            }

            public void LogException(Exception exception, Object context)
            {
                Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());
            }
        }

        static readonly object s_Lock = new object();
        static readonly ILogger s_Logger = new Logger(new ConsoleLogHandler());

        public static ILogger unityLogger { get { return s_Logger; } }

        public static bool isDebugBuild { get { return true; } }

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
        public static void Log(object message, Object context) { s_Logger.Log(LogType.Log, message, context); }
        public static void LogFormat(string format, params object[] args) { s_Logger.LogFormat(LogType.Log, format, args); }
        public static void LogWarning(object message) { s_Logger.Log(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { s_Logger.Log(LogType.Warning, message, context); }
        public static void LogWarningFormat(string format, params object[] args) { s_Logger.LogFormat(LogType.Warning, format, args); }
        public static void LogError(object message) { s_Logger.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { s_Logger.Log(LogType.Error, message, context); }
        public static void LogErrorFormat(string format, params object[] args) { s_Logger.LogFormat(LogType.Error, format, args); }
        public static void LogException(Exception exception) { s_Logger.LogException(exception, null); }
        public static void LogException(Exception exception, Object context) { s_Logger.LogException(exception, context); }

        public static void Assert(bool condition)
        {
            if (!condition) s_Logger.Log(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) s_Logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition, object message, Object context)
        {
            if (!condition) s_Logger.Log(LogType.Assert, message, context);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void Break()
        {
        }
    }
}
