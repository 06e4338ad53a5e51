using System;
using System.Globalization;

namespace Velletra.Base.Core
{
    /// <summary>
    /// Human readable forms of sizes and dates.
    /// </summary>
    public static class PrettyString
    {
        static readonly string[] SizeUnits = { "B", "KB", "MB", "GB", "TB", "PB" };

        /// <summary>A byte count in binary units: "512 B", "1.5 KB", "12.3 MB".</summary>
        public static string ToPrettySize(this long bytes)
        {
            var negative = bytes < 0;
            double v = System.Math.Abs((double)bytes);
            int unit = 0;
            while (v >= 1024 && unit < SizeUnits.Length - 1)
            {
                v /= 1024;
                unit++;
            }
            var text = unit == 0
                ? ((long)v).ToString(CultureInfo.InvariantCulture) + " " + SizeUnits[0]
                : v.ToString(v >= 100 ? "0" : "0.#", CultureInfo.InvariantCulture) + " " + SizeUnits[unit];
            return negative ? "-" + text : text;
        }

        /// <summary>The day relative to today (in the time's own zone): "Today", "Yesterday", the weekday within the last week, else the date.</summary>
        public static string ToPrettyDay(this DateTime time) => ToPrettyDay(time, time.Kind == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now);

        /// <summary>As <see cref="ToPrettyDay(DateTime)"/>, relative to <paramref name="now"/>.</summary>
        public static string ToPrettyDay(this DateTime time, DateTime now)
        {
            var days = (now.Date - time.Date).Days;
            if (days == 0)
                return "Today";
            if (days == 1)
                return "Yesterday";
            if (days > 1 && days < 7)
                return time.ToString("dddd", CultureInfo.InvariantCulture);
            return time.ToString(time.Year == now.Year ? "MMMM d" : "MMMM d, yyyy", CultureInfo.InvariantCulture);
        }
    }
}
