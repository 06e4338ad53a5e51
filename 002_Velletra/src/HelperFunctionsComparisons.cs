using System;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Comparison and stream-name helpers of HelperFunctions; callers use them both as
    /// <c>HelperFunctions.X(a, b)</c> and as extension methods.
    /// </summary>
    public static partial class HelperFunctions
    {
        /// <summary>Default tolerance of <see cref="AlmostEquals"/>.</summary>
        public const float AlmostEqualsEpsilon = 0.0001f;

        /// <summary>
        /// True when a and b differ by no more than epsilon.
        /// </summary>
        public static bool AlmostEquals(this float a, float b, float epsilon = AlmostEqualsEpsilon)
        {
            return Math.Abs(a - b) <= epsilon;
        }

        /// <summary>
        /// True when time lies strictly before other.
        /// </summary>
        public static bool IsBefore(this DateTime time, DateTime other)
        {
            return time < other;
        }

        /// <summary>
        /// True when an input stream's name names the SmartStream phone app.
        /// </summary>
        public static bool NameRefersToSmartStream(string streamName)
        {
            return streamName != null && streamName.IndexOf("SmartStream", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// True when an input stream's name names a camera.
        /// </summary>
        public static bool NameRefersToCameraStream(string streamName)
        {
            return streamName != null && streamName.IndexOf("camera", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
