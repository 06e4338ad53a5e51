// Stand-in for UnityEngine.ILogHandler and ILogger (Unity engine): the logging interfaces behind Debug.
using System;

namespace UnityEngine
{
    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);

        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }

        bool logEnabled { get; set; }

        LogType filterLogType { get; set; }

        bool IsLogTypeAllowed(LogType logType);

        void Log(LogType logType, object message);

        void Log(LogType logType, object message, Object context);

        void Log(LogType logType, string tag, object message);

        void Log(object message);

        void Log(string tag, object message);

        void LogWarning(string tag, object message);

        void LogError(string tag, object message);

        void LogFormat(LogType logType, string format, params object[] args);

        void LogException(Exception exception);
    }
}
