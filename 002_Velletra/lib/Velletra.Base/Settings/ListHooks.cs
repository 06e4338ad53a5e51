using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Subscribes one callback to every change event of a notify list.
    /// </summary>
    internal static class ListHooks
    {
        /// <summary>Calls <paramref name="onChange"/> after each add, removal, replacement or move.</summary>
        public static IHook HookAll<T>(IReadonlyNotifyList<T> list, Action onChange)
        {
            if (list == null)
                return new ActionHook(null);
            ListItemAddedDelegate<T> added = (l, item, index) => onChange();
            ListItemRemovedDelegate<T> removed = (l, item) => onChange();
            ListItemChangedDelegate<T> changed = (l, index) => onChange();
            ListItemIndexChangedDelegate<T> moved = (l, item, prev, index) => onChange();
            list.ItemAddedEvent += added;
            list.ItemRemovedEvent += removed;
            list.ItemChangedEvent += changed;
            list.ItemIndexChangedEvent += moved;
            return new ActionHook(() =>
            {
                list.ItemAddedEvent -= added;
                list.ItemRemovedEvent -= removed;
                list.ItemChangedEvent -= changed;
                list.ItemIndexChangedEvent -= moved;
            });
        }
    }
}
