using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Turns a notify dictionary into a sorted notify list: each entry is mapped with
    /// <c>map(key, value)</c> when it is added or replaced, and placed by <c>compare</c> after the
    /// items it compares equal to. A replaced entry's old item is taken out first.
    /// </summary>
    public class NotifyDictionaryListMapper<TKey, TValue, TOut> : IDisposable
    {
        private readonly object sync = new object();
        private readonly IReadonlyNotifyDictionary<TKey, TValue> source;
        private readonly Func<TKey, TValue, TOut> map;
        private readonly Comparison<TOut> compare;
        private readonly NotifyList<TOut> result;
        private readonly Dictionary<TKey, TOut> mapped = new Dictionary<TKey, TOut>();
        private readonly IHook sourceHook;

        public NotifyDictionaryListMapper(IReadonlyNotifyDictionary<TKey, TValue> source, Func<TKey, TValue, TOut> map, Comparison<TOut> compare)
            : this(source, new NotifyList<TOut>(), map, compare)
        {
        }

        /// <summary>Maps into <paramref name="destination"/> instead of a list of its own.</summary>
        public NotifyDictionaryListMapper(IReadonlyNotifyDictionary<TKey, TValue> source, NotifyList<TOut> destination, Func<TKey, TValue, TOut> map, Comparison<TOut> compare)
        {
            this.source = source;
            this.map = map;
            this.compare = compare;
            result = destination;
            sourceHook = DictionaryHooks.HookAll(source, Update);
            foreach (var key in source.Keys.ToList())
                Update(key);
        }

        public NotifyList<TOut> Result => result;

        private void Update(TKey key)
        {
            lock (sync)
            {
                if (mapped.TryGetValue(key, out var old))
                {
                    mapped.Remove(key);
                    result.Remove(old);
                }

                if (!source.TryGetValue(key, out var value))
                    return;
                var item = map(key, value);
                mapped[key] = item;
                var index = result.Count;
                for (var i = 0; i < result.Count; i++)
                {
                    if (compare(item, result[i]) < 0)
                    {
                        index = i;
                        break;
                    }
                }

                result.Insert(index, item);
            }
        }

        /// <summary>Stops following the source; the list keeps its items.</summary>
        public void Dispose()
        {
            sourceHook.Dispose();
        }
    }
}
