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
        void Log(LogType logType, object message);

        void Log(LogType logType, object message, Object context);
    }
}
