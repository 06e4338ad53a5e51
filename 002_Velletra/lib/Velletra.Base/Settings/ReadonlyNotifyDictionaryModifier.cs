using System;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A copy of a read-only notify dictionary that the owner may trim: <see cref="Result"/>
    /// follows the source, and <see cref="RemoveElement"/> takes an entry out of the result at once.
    /// A removed key comes back only if the source adds or replaces it again.
    /// </summary>
    public class ReadonlyNotifyDictionaryModifier<TKey, TValue> : IDisposable
    {
        private readonly IReadonlyNotifyDictionary<TKey, TValue> source;
        private readonly NotifyDictionary<TKey, TValue> result = new NotifyDictionary<TKey, TValue>();
        private readonly IHook sourceHook;

        public ReadonlyNotifyDictionaryModifier(IReadonlyNotifyDictionary<TKey, TValue> source)
        {
            this.source = source;
            sourceHook = DictionaryHooks.HookAll(source, Update);
            foreach (var key in source.Keys.ToList())
                Update(key);
        }

        public NotifyDictionary<TKey, TValue> Result => result;

        /// <summary>Removes the key from the result (not from the source).</summary>
        public bool RemoveElement(TKey key)
        {
            return result.Remove(key);
        }

        private void Update(TKey key)
        {
            if (source.TryGetValue(key, out var value))
                result[key] = value;
            else
                result.Remove(key);
        }

        public void Dispose()
        {
            sourceHook.Dispose();
        }
    }
}
