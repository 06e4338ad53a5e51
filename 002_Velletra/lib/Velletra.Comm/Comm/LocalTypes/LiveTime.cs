using System;
using Google.Protobuf.WellKnownTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A point in time as the server keeps it (UTC), such as when a journal entry was received.
    /// Ordered and usable as a dictionary key.
    /// </summary>
    public sealed class LiveTime : IComparable<LiveTime>, IComparable, IEquatable<LiveTime>
    {
        private readonly long ticks;

        public LiveTime(DateTime time)
        {
            ticks = (time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : time).Ticks;
        }

        /// <summary>UTC.</summary>
        public DateTime ToDateTime() => new DateTime(ticks, DateTimeKind.Utc);

        public static LiveTime FromPb(Timestamp ts) => ts == null ? null : new LiveTime(ts.ToDateTime());

        public int CompareTo(LiveTime other) => other == null ? 1 : ticks.CompareTo(other.ticks);

        public int CompareTo(object obj) => CompareTo(obj as LiveTime);

        public bool Equals(LiveTime other) => other != null && other.ticks == ticks;

        public override bool Equals(object obj) => Equals(obj as LiveTime);

        public override int GetHashCode() => ticks.GetHashCode();

        public override string ToString() => ToDateTime().ToString("o");
    }
}
