using System;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the source with each value translated, under the same keys.
    /// A value is translated when its entry is added or replaced.
    /// </summary>
    public class NotifyDictionaryTranslator<TKey, TValue, TOut> : IDisposable
    {
        private readonly IReadonlyNotifyDictionary<TKey, TValue> source;
        private readonly Func<TKey, TValue, TOut> translate;
        private readonly NotifyDictionary<TKey, TOut> result = new NotifyDictionary<TKey, TOut>();
        private readonly IHook sourceHook;

        public NotifyDictionaryTranslator(IReadonlyNotifyDictionary<TKey, TValue> source, Func<TKey, TValue, TOut> translate)
        {
            this.source = source;
            this.translate = translate;
            sourceHook = DictionaryHooks.HookAll(source, Update);
            foreach (var key in source.Keys.ToList())
                Update(key);
        }

        public NotifyDictionary<TKey, TOut> Result => result;

        private void Update(TKey key)
        {
            if (source.TryGetValue(key, out var value))
                result[key] = translate(key, value);
            else
                result.Remove(key);
        }

        /// <summary>Stops following the source; the result keeps its entries.</summary>
        public void Dispose()
        {
            sourceHook.Dispose();
        }
    }
}
