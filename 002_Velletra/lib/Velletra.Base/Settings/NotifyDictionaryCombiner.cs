/*
 * Maintains a union of several source dictionaries in which the earliest source wins a shared key.
 * Every source event passes its key to Update, which rescans the sources in order under one lock
 * and writes or removes just that key in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the union of several notify dictionaries. When more than one
    /// holds a key, the earliest source given wins.
    /// </summary>
    public class NotifyDictionaryCombiner<TKey, TValue> : IDisposable
    {
        private readonly object sync = new object();
        private readonly IReadonlyNotifyDictionary<TKey, TValue>[] sources;
        private readonly NotifyDictionary<TKey, TValue> result = new NotifyDictionary<TKey, TValue>();
        private readonly List<IHook> hooks = new List<IHook>();

        public NotifyDictionaryCombiner(params IReadonlyNotifyDictionary<TKey, TValue>[] sources)
        {
            // Null sources are dropped, and the order of the rest is the priority order that
            // Update searches.
            this.sources = (sources ?? new IReadonlyNotifyDictionary<TKey, TValue>[0]).Where(s => s != null).ToArray();
            foreach (var source in this.sources)
                hooks.Add(DictionaryHooks.HookAll(source, Update));
            foreach (var key in this.sources.SelectMany(s => s.Keys).Distinct().ToList())
                Update(key);
        }

        public NotifyDictionary<TKey, TValue> Result => result;

        /// <summary>
        /// Example: with sources A {x:1} and B {x:2}, removing x from A makes the rescan find B, so
        /// x becomes 2; removing x from B as well removes x from the result.
        /// </summary>
        private void Update(TKey key)
        {
            lock (sync)
            {
                foreach (var source in sources)
                {
                    if (source.TryGetValue(key, out var value))
                    {
                        result[key] = value;
                        return;
                    }
                }

                result.Remove(key);
            }
        }

        /// <summary>Stops following the sources; the result keeps its entries.</summary>
        public void Dispose()
        {
            foreach (var hook in hooks)
                hook.Dispose();
        }
    }
}
