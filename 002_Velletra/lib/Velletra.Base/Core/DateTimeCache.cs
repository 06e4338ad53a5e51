using System;
using System.Diagnostics;

namespace Velletra.Base.Core
{
    /// <summary>
    /// Clock readings for the program: the current times and a monotonic millisecond counter
    /// since start-up (unaffected by clock changes).
    /// </summary>
    public static class DateTimeCache
    {
        static readonly Stopwatch sinceStart = Stopwatch.StartNew();

        public static DateTime UtcNow => DateTime.UtcNow;

        public static DateTime Now => DateTime.Now;

        /// <summary>Milliseconds since the program (this class) started.</summary>
        public static long MsSinceStart => sinceStart.ElapsedMilliseconds;
    }
}
