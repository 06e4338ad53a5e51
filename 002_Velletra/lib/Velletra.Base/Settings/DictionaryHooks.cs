using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Subscribes one per-key callback to every change event of a notify dictionary.
    /// </summary>
    internal static class DictionaryHooks
    {
        /// <summary>Calls <paramref name="onKey"/> with the key after each add, replacement or removal.</summary>
        public static IHook HookAll<TKey, TValue>(IReadonlyNotifyDictionary<TKey, TValue> dict, Action<TKey> onKey)
        {
            if (dict == null)
                return new ActionHook(null);
            DictionaryItemAddedDelegate<TKey, TValue> added = (k, v) => onKey(k);
            DictionaryItemChangedDelegate<TKey, TValue> changed = (k, v, prev) => onKey(k);
            DictionaryItemRemovedDelegate<TKey, TValue> removed = (k, v) => onKey(k);
            dict.ItemAddedEvent += added;
            dict.ItemChangedEvent += changed;
            dict.ItemRemovedEvent += removed;
            return new ActionHook(() =>
            {
                dict.ItemAddedEvent -= added;
                dict.ItemChangedEvent -= changed;
                dict.ItemRemovedEvent -= removed;
            });
        }
    }
}
