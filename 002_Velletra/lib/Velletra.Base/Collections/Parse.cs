using System;
using System.Globalization;

namespace Velletra.Base.Collections
{
    /// <summary>
    /// Lenient, culture-invariant parsing of user and server text; null instead of exceptions.
    /// </summary>
    public static class Parse
    {
        /// <summary>The number in the text (invariant culture, surrounding spaces allowed), or null.</summary>
        public static float? ParseSingle(this string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return null;
            if (float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var f))
                return f;
            return null;
        }

        /// <summary>
        /// As <see cref="ParseSingle"/>, but NaN and infinities give null. Called by its simple name
        /// (using static); the extension form is <see cref="CollectionExtensions.ParseSingleFinite"/>.
        /// </summary>
        public static float? ParseSingleFinite(string s)
        {
            var f = ParseSingle(s);
            return f.HasValue && float.IsFinite(f.Value) ? f : null;
        }

        public static int? ParseInt(this string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return null;
            if (int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
                return i;
            return null;
        }

        /// <summary>
        /// Reads a dotted version such as "2025.1.22" or "v1.2"; a suffix after '-' or '+'
        /// ("1.2.3-beta") is ignored, a single number counts as its major version.
        /// </summary>
        public static bool TryParseVersion(this string s, out Version version)
        {
            version = null;
            if (string.IsNullOrWhiteSpace(s))
                return false;
            var t = s.Trim();
            if (t.StartsWith("v") || t.StartsWith("V"))
                t = t.Substring(1);
            var cut = t.IndexOfAny(new[] { '-', '+', ' ' });
            if (cut >= 0)
                t = t.Substring(0, cut);
            if (int.TryParse(t, NumberStyles.None, CultureInfo.InvariantCulture, out var major))
            {
                version = new Version(major, 0);
                return true;
            }
            return Version.TryParse(t, out version);
        }

        /// <summary>The version in the text (see <see cref="TryParseVersion"/>), or null.</summary>
        public static Version ParseVersion(this string s) => TryParseVersion(s, out var v) ? v : null;

        /// <summary>
        /// Splits the text at the first <paramref name="separator"/>: false (and nulls) when the
        /// separator does not occur.
        /// </summary>
        public static bool TrySplitAcross(this string s, string separator, out string before, out string after)
        {
            before = null;
            after = null;
            if (s == null || string.IsNullOrEmpty(separator))
                return false;
            var i = s.IndexOf(separator, StringComparison.Ordinal);
            if (i < 0)
                return false;
            before = s.Substring(0, i);
            after = s.Substring(i + separator.Length);
            return true;
        }

        /// <summary>The enum member named by the text (case-insensitive), or null.</summary>
        public static T? ParseEnum<T>(this string s) where T : struct, Enum
        {
            if (string.IsNullOrWhiteSpace(s))
                return null;
            return Enum.TryParse<T>(s.Trim(), true, out var v) ? v : (T?)null;
        }
    }
}
