using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A dictionary that can be read and watched key by key.
    /// </summary>
    public interface IReadonlyNotifyDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
        event DictionaryItemAddedDelegate<TKey, TValue> ItemAddedEvent;
        event DictionaryItemChangedDelegate<TKey, TValue> ItemChangedEvent;
        event DictionaryItemRemovedDelegate<TKey, TValue> ItemRemovedEvent;
    }
}
