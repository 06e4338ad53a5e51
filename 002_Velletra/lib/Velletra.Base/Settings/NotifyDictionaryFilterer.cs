using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the source's entries that pass the filter. An entry is checked
    /// when it is added or replaced, and all entries again when the filter is replaced.
    /// </summary>
    public class NotifyDictionaryFilterer<TKey, TValue> : IDisposable
    {
        private readonly object sync = new object();
        private readonly NotifyDictionary<TKey, TValue> result = new NotifyDictionary<TKey, TValue>();
        private readonly IHook sourceHook;
        protected readonly IReadonlyNotifyDictionary<TKey, TValue> Source;
        private Func<TKey, TValue, bool> filter;

        public NotifyDictionaryFilterer(IReadonlyNotifyDictionary<TKey, TValue> source, Func<TKey, TValue, bool> filter)
        {
            Source = source;
            this.filter = filter;
            sourceHook = DictionaryHooks.HookAll(source, OnSourceKey);
            foreach (var key in source.Keys.ToList())
                OnSourceKey(key);
        }

        public NotifyDictionary<TKey, TValue> Result => result;

        /// <summary>Filters every entry again with <paramref name="newFilter"/>.</summary>
        public void ReplaceFilter(Func<TKey, TValue, bool> newFilter)
        {
            filter = newFilter;
            RecheckAll();
        }

        protected void RecheckAll()
        {
            foreach (var key in Source.Keys.Union(result.Keys).ToList())
                Recheck(key);
        }

        /// <summary>Puts the key into the result, or takes it out, as the filter says now.</summary>
        protected void Recheck(TKey key)
        {
            lock (sync)
            {
                if (Source.TryGetValue(key, out var value) && filter(key, value))
                    result[key] = value;
                else
                    result.Remove(key);
            }
        }

        protected virtual void OnSourceKey(TKey key)
        {
            Recheck(key);
        }

        public virtual void Dispose()
        {
            sourceHook.Dispose();
        }
    }
}
