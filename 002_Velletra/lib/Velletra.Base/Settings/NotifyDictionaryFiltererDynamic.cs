using System;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A filterer whose entries are checked again whenever something the filter reads changes:
    /// for each entry, <c>hooksFor(key, value, recheck)</c> subscribes <c>recheck</c> to what that
    /// entry's result depends on and returns the subscriptions (null ones are skipped), which are
    /// disposed when the entry goes away or is replaced.
    /// </summary>
    public class NotifyDictionaryFiltererDynamic<TKey, TValue> : NotifyDictionaryFilterer<TKey, TValue>
    {
        private readonly Func<TKey, TValue, Action, IEnumerable<IDisposable>> hooksFor;
        // Made by the field initializer, before the base constructor visits the existing entries.
        private readonly Dictionary<TKey, List<IDisposable>> entryHooks = new Dictionary<TKey, List<IDisposable>>();

        public NotifyDictionaryFiltererDynamic(IReadonlyNotifyDictionary<TKey, TValue> source, Func<TKey, TValue, bool> filter, Func<TKey, TValue, Action, IEnumerable<IDisposable>> hooksFor)
            : base(source, (k, v) => true)
        {
            this.hooksFor = hooksFor;
            foreach (var key in new List<TKey>(source.Keys))
                RehookEntry(key);
            ReplaceFilter(filter);
        }

        protected override void OnSourceKey(TKey key)
        {
            if (hooksFor != null)
                RehookEntry(key);
            Recheck(key);
        }

        private void RehookEntry(TKey key)
        {
            List<IDisposable> old;
            lock (entryHooks)
            {
                entryHooks.TryGetValue(key, out old);
                entryHooks.Remove(key);
            }

            DisposeAll(old);
            if (!Source.TryGetValue(key, out var value))
                return;
            var hooks = new List<IDisposable>();
            var made = hooksFor(key, value, () => Recheck(key));
            if (made != null)
            {
                foreach (var h in made)
                {
                    if (h != null)
                        hooks.Add(h);
                }
            }

            lock (entryHooks)
            {
                entryHooks[key] = hooks;
            }
        }

        private static void DisposeAll(List<IDisposable> hooks)
        {
            if (hooks == null)
                return;
            foreach (var h in hooks)
                h.Dispose();
        }

        public override void Dispose()
        {
            base.Dispose();
            List<List<IDisposable>> all;
            lock (entryHooks)
            {
                all = new List<List<IDisposable>>(entryHooks.Values);
                entryHooks.Clear();
            }

            foreach (var hooks in all)
                DisposeAll(hooks);
        }
    }
}
