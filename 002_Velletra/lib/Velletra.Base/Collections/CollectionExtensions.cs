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
        /// <summary>The text as a finite number, or null (<see cref="Parse.ParseSingleFinite"/>).</summary>
        public static float? ParseSingleFinite(this string s) => Parse.ParseSingleFinite(s);

        /// <summary>The value stored under <paramref name="key"/>, or default when there is none (or the dictionary is null).</summary>
        public static TValue LookupC<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
        {
            if (dict == null || key == null)
                return default;
            return dict.TryGetValue(key, out var v) ? v : default;
        }

        public static TValue LookupC<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key) =>
            LookupC((IDictionary<TKey, TValue>)dict, key);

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

        /// <summary>
        /// Preferred over <c>System.Linq.Enumerable.Shuffle</c> for lists, so calls on a list are not ambiguous.
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> source) => Shuffle((IEnumerable<T>)source);

        /// <summary>The items from the last to the first.</summary>
        public static IEnumerable<T> ReverseEnumerate<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                yield return list[i];
        }

        /// <summary>Each item with the next one: (x0, x1), (x1, x2), ...; nothing for fewer than two items.</summary>
        public static IEnumerable<Pair<T, T>> PairwiseNoSkip<T>(this IEnumerable<T> source)
        {
            var first = true;
            T prev = default;
            foreach (var item in source)
            {
                if (!first)
                    yield return new Pair<T, T>(prev, item);
                prev = item;
                first = false;
            }
        }

        /// <summary>The item with the highest score (the first of equals); default when there is none.</summary>
        public static T FindBest<T, TScore>(this IEnumerable<T> source, Func<T, TScore> score) where TScore : IComparable<TScore>
        {
            T best = default;
            TScore bestScore = default;
            var any = false;
            foreach (var item in source)
            {
                var s = score(item);
                if (!any || s.CompareTo(bestScore) > 0)
                {
                    best = item;
                    bestScore = s;
                    any = true;
                }
            }
            return best;
        }

        /// <summary>The item followed by the others.</summary>
        public static IEnumerable<T> And<T>(this T first, IEnumerable<T> rest)
        {
            yield return first;
            foreach (var item in rest)
                yield return item;
        }

        /// <summary>The items followed by the given ones.</summary>
        public static IEnumerable<T> And<T>(this IEnumerable<T> source, params T[] more) => source.Concat(more);

        /// <summary>The index of the first item that matches, or -1.</summary>
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            var i = 0;
            foreach (var item in source)
            {
                if (match(item))
                    return i;
                i++;
            }
            return -1;
        }

        /// <summary>The item followed by the items when the condition holds; the items alone otherwise.</summary>
        public static IEnumerable<T> PrependIf<T>(this IEnumerable<T> source, bool condition, T item) =>
            condition ? source.Prepend(item) : source;

        /// <summary>Runs the action on every item.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}
