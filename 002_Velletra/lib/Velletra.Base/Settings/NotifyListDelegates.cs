namespace Velletra.Base.Settings
{
    /// <summary>An item was added (or inserted) at <paramref name="index"/>.</summary>
    public delegate void ListItemAddedDelegate<in T>(IReadonlyNotifyList<T> list, T item, int index);

    /// <summary>An item is about to be removed from <paramref name="index"/>; it is still in the list.</summary>
    public delegate void ListItemRemovingDelegate<in T>(IReadonlyNotifyList<T> list, T item, int index);

    /// <summary>An item was removed; it is no longer in the list.</summary>
    public delegate void ListItemRemovedDelegate<in T>(IReadonlyNotifyList<T> list, T item);

    /// <summary>The item at <paramref name="index"/> is about to be replaced by <paramref name="replacement"/>.</summary>
    public delegate void ListItemChangingDelegate<in T>(IReadonlyNotifyList<T> list, T replacement, T prev, int index);

    /// <summary>The item at <paramref name="index"/> was replaced.</summary>
    public delegate void ListItemChangedDelegate<in T>(IReadonlyNotifyList<T> list, int index);

    /// <summary>An item moved from <paramref name="prevIndex"/> to <paramref name="index"/>.</summary>
    public delegate void ListItemIndexChangedDelegate<in T>(IReadonlyNotifyList<T> list, T item, int prevIndex, int index);
}
