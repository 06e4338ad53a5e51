using System;
using System.Collections.Generic;

namespace Velletra.Base.Collections
{
    /// <summary>
    /// Parsing of URL parts.
    /// </summary>
    public static class ParseHelpers
    {
        /// <summary>
        /// The query parameters of <paramref name="uri"/>, keyed case-insensitively, each with all
        /// its values in order; names and values are URL-decoded ('+' reads as a space).
        /// </summary>
        public static Dictionary<string, List<string>> ParseQueryString(Uri uri) => ParseQueryString(uri?.Query);

        public static Dictionary<string, List<string>> ParseQueryString(string query)
        {
            var result = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(query))
                return result;
            var q = query.StartsWith("?") ? query.Substring(1) : query;
            foreach (var part in q.Split('&'))
            {
                if (part.Length == 0)
                    continue;
                var eq = part.IndexOf('=');
                var name = Decode(eq < 0 ? part : part.Substring(0, eq));
                var value = eq < 0 ? "" : Decode(part.Substring(eq + 1));
                if (!result.TryGetValue(name, out var list))
                    result[name] = list = new List<string>();
                list.Add(value);
            }
            return result;
        }

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
