using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Subscriptions on notify dictionaries.
    /// </summary>
    public static class NotifyDictionaryExtensions
    {
        /// <summary>A live filtered view: entries come and go as they pass or fail the filter.</summary>
        public static NotifyDictionaryFilterer<TKey, TValue> FilterTwoWay<TKey, TValue>(this IReadonlyNotifyDictionary<TKey, TValue> dict, Func<TKey, TValue, bool> filter)
        {
            return new NotifyDictionaryFilterer<TKey, TValue>(dict, filter);
        }

        /// <summary>A live view with each value translated.</summary>
        public static NotifyDictionaryTranslator<TKey, TValue, TOut> TranslateValue<TKey, TValue, TOut>(this IReadonlyNotifyDictionary<TKey, TValue> dict, Func<TKey, TValue, TOut> translate)
        {
            return new NotifyDictionaryTranslator<TKey, TValue, TOut>(dict, translate);
        }

        /// <summary>A live sorted list of the mapped entries; it follows the dictionary for as long as the dictionary lives.</summary>
        public static IReadonlyNotifyList<TOut> ReadonlyDictionaryToReadonlyList<TKey, TValue, TOut>(this IReadonlyNotifyDictionary<TKey, TValue> dict, Func<TKey, TValue, TOut> map, Comparison<TOut> compare)
        {
            return new NotifyDictionaryListMapper<TKey, TValue, TOut>(dict, map, compare).Result;
        }

        /// <summary>
        /// Calls <paramref name="onAdd"/> for each entry now and for each entry added later, and
        /// <paramref name="onRemove"/> for each entry removed; a replaced value counts as removed
        /// and then added. Disposing the hook stops it.
        /// </summary>
        public static IHook BindAll<TKey, TValue>(this IReadonlyNotifyDictionary<TKey, TValue> dict, Action<TKey, TValue> onAdd, Action<TKey, TValue> onRemove)
        {
            DictionaryItemAddedDelegate<TKey, TValue> added = (k, v) => onAdd?.Invoke(k, v);
            DictionaryItemRemovedDelegate<TKey, TValue> removed = (k, v) => onRemove?.Invoke(k, v);
            DictionaryItemChangedDelegate<TKey, TValue> changed = (k, v, prev) =>
            {
                onRemove?.Invoke(k, prev);
                onAdd?.Invoke(k, v);
            };
            dict.ItemAddedEvent += added;
            dict.ItemRemovedEvent += removed;
            dict.ItemChangedEvent += changed;
            foreach (var pair in dict)
                onAdd?.Invoke(pair.Key, pair.Value);
            return new ActionHook(() =>
            {
                dict.ItemAddedEvent -= added;
                dict.ItemRemovedEvent -= removed;
                dict.ItemChangedEvent -= changed;
            });
        }
    }
}
