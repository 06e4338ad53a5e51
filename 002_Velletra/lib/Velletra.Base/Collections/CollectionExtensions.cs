using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Collections
{
    /// <summary>
    /// Small helpers on dictionaries and sequences.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>The value stored under <paramref name="key"/>, or default when there is none (or the dictionary is null).</summary>
        public static TValue LookupC<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
        {
            if (dict == null || key == null)
                return default;
            return dict.TryGetValue(key, out var v) ? v : default;
        }

        public static TValue LookupC<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key) =>
            LookupC((IDictionary<TKey, TValue>)dict, key);

        public static TValue LookupC<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key)
        {
            if (dict == null || key == null)
                return default;
            return dict.TryGetValue(key, out var v) ? v : default;
        }

        /// <summary>The values in a random order (Fisher-Yates on a copy).</summary>
        public static List<T> Shuffle<T>(this IEnumerable<T> source)
        {
            var list = source.ToList();
            for (int i = list.Count - 1; i > 0; i--)
            {
                var j = Random.Shared.Next(i + 1);
                var t = list[i];
                list[i] = list[j];
                list[j] = t;
            }
            return list;
        }
    }
}
