using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A list that can be read and watched item by item. A list of a derived item type can be
    /// used as a list of its base type.
    /// </summary>
    public interface IReadonlyNotifyList<out T> : IReadOnlyList<T>
    {
        event ListItemAddedDelegate<T> ItemAddedEvent;
        event ListItemRemovingDelegate<T> ItemRemovingEvent;
        event ListItemRemovedDelegate<T> ItemRemovedEvent;
        event ListItemChangingDelegate<T> ItemChangingEvent;
        event ListItemChangedDelegate<T> ItemChangedEvent;
        event ListItemIndexChangedDelegate<T> ItemIndexChangedEvent;

        /// <summary>The number of items, as a setting.</summary>
        IReadonlySetting<int> CountSetting { get; }
    }
}
