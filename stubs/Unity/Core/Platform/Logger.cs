// Stand-in for UnityEngine.Logger (Unity engine): filters messages and hands them to a log handler.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
            logEnabled = true;
            filterLogType = LogType.Log;
        }

        public ILogHandler logHandler { get; set; }

        public bool logEnabled { get; set; }

        public LogType filterLogType { get; set; }

        /// <summary>Error, Assert and Exception always pass; Warning and Log pass when the filter allows them.</summary>
        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled) return false;
            // With filterLogType set to Exception, this stub lets every type pass, while Unity
            // then lets only Exception through. With any other filter, both pass Exception and
            // every type at or below the filter.
            if (logType == LogType.Exception || filterLogType == LogType.Exception) return true;
            return logType <= filterLogType;
        }

        static string GetString(object message)
        {
            if (message == null) return "Null";
            IFormattable f = message as IFormattable;
            return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : message.ToString();
        }

        public void Log(LogType logType, object message)
        {
            if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, "{0}", GetString(message));
        }

        public void Log(LogType logType, object message, Object context)
        {
            if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, "{0}", GetString(message));
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args);
        }

        public void LogException(Exception exception, Object context)
        {
            if (logEnabled) logHandler.LogException(exception, context);
        }
    }
}
