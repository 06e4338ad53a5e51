using System;

namespace Velletra.Comm.Comm.LocalTypes
{
    public static class LiveTimeTypeConverters
    {
        /// <summary>A Local time is converted to UTC; Unspecified is taken as UTC.</summary>
        public static LiveTime ToLiveTime(this DateTime time) => new LiveTime(time);

        public static DateTime ToDateTime(LiveTime time) => time.ToDateTime();
    }
}
