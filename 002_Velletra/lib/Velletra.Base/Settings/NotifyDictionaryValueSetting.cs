/*
 * Exposes the value under one fixed key of a notify dictionary as a derived setting. HookSources
 * follows every key change in the dictionary but passes on only changes to this key. UnhookSources
 * drops that hook and clears the field, so a repeated UnhookSources does nothing.
 */
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// The value stored under one key of a notify dictionary, or <c>defaultValue</c> while the key
    /// is missing (or the dictionary is null).
    /// </summary>
    public class NotifyDictionaryValueSetting<TKey, TValue> : ADerivedSetting<TValue>
    {
        private readonly IReadonlyNotifyDictionary<TKey, TValue> dict;
        private readonly TKey key;
        private readonly TValue defaultValue;
        private IHook dictHook;

        public NotifyDictionaryValueSetting(IReadonlyNotifyDictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default)
        {
            this.dict = dict;
            this.key = key;
            this.defaultValue = defaultValue;
        }

        protected override TValue Compute()
        {
            // A null key is never looked up and reads as defaultValue, as does a missing key or a
            // null dictionary.
            return dict != null && key != null && dict.TryGetValue(key, out var v) ? v : defaultValue;
        }

        protected override void HookSources()
        {
            dictHook = DictionaryHooks.HookAll(dict, k =>
            {
                if (EqualityComparer<TKey>.Default.Equals(k, key))
                    SourceChanged();
            });
        }

        protected override void UnhookSources()
        {
            dictHook?.Dispose();
            dictHook = null;
        }
    }
}
