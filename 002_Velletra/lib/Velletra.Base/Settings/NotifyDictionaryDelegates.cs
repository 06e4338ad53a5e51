namespace Velletra.Base.Settings
{
    /// <summary>A key was added with <paramref name="item"/>.</summary>
    public delegate void DictionaryItemAddedDelegate<in TKey, in TValue>(TKey key, TValue item);

    /// <summary>The value under a key was replaced.</summary>
    public delegate void DictionaryItemChangedDelegate<in TKey, in TValue>(TKey key, TValue item, TValue prev);

    /// <summary>A key was removed; <paramref name="item"/> is the value it had.</summary>
    public delegate void DictionaryItemRemovedDelegate<in TKey, in TValue>(TKey key, TValue item);
}
