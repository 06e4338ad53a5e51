using System;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A stable dictionary that follows a source which can be swapped: after
    /// <see cref="ReplaceSource"/>, <see cref="Result"/> is changed into the new source entry by
    /// entry (so its listeners see only the differences) and follows it from then on.
    /// </summary>
    public class NotifyDictionarySource<TKey, TValue> : IDisposable
    {
        private readonly object sync = new object();
        private readonly NotifyDictionary<TKey, TValue> result = new NotifyDictionary<TKey, TValue>();
        private IReadonlyNotifyDictionary<TKey, TValue> source;
        private IHook sourceHook;

        public NotifyDictionarySource(IReadonlyNotifyDictionary<TKey, TValue> source)
        {
            ReplaceSource(source);
        }

        public NotifyDictionary<TKey, TValue> Result => result;

        public void ReplaceSource(IReadonlyNotifyDictionary<TKey, TValue> newSource)
        {
            lock (sync)
            {
                sourceHook?.Dispose();
                source = newSource;
                sourceHook = DictionaryHooks.HookAll(newSource, Update);
                var keys = result.Keys.ToList();
                if (newSource != null)
                    keys = keys.Union(newSource.Keys).ToList();
                foreach (var key in keys)
                    Update(key);
            }
        }

        private void Update(TKey key)
        {
            lock (sync)
            {
                if (source != null && source.TryGetValue(key, out var value))
                    result[key] = value;
                else
                    result.Remove(key);
            }
        }

        public void Dispose()
        {
            sourceHook?.Dispose();
        }
    }
}
