/*
 * Wraps a List behind one lock and reports each change to handler lists, one per event kind, whose
 * Snapshot is walked when raising. Mutators take the lock only around the inner list and raise
 * events and update CountSetting outside it, so a handler can change the list during an event.
 * RemoveAll, Clear and UpdateToMatch are built from the single-item calls, so every change still
 * raises its own events.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A list that raises an event for each item added, removed, replaced or moved. Events are
    /// raised after the change (the Removing and Changing events just before it), outside the
    /// list's lock, so handlers may change the list again. Enumeration walks a snapshot.
    /// </summary>
    public class NotifyList<T> : IList<T>, IReadonlyNotifyList<T>
    {
        private readonly object sync = new object();
        private readonly List<T> items = new List<T>();
        private readonly Setting<int> countSetting = new Setting<int>(0);

        /// <summary>
        /// Each event's add and remove go to its own handler list instead of a multicast delegate
        /// field.
        /// </summary>
        private readonly HandlerList<ListItemAddedDelegate<T>> added = new HandlerList<ListItemAddedDelegate<T>>();
        private readonly HandlerList<ListItemRemovingDelegate<T>> removing = new HandlerList<ListItemRemovingDelegate<T>>();
        private readonly HandlerList<ListItemRemovedDelegate<T>> removed = new HandlerList<ListItemRemovedDelegate<T>>();
        private readonly HandlerList<ListItemChangingDelegate<T>> changing = new HandlerList<ListItemChangingDelegate<T>>();
        private readonly HandlerList<ListItemChangedDelegate<T>> changed = new HandlerList<ListItemChangedDelegate<T>>();
        private readonly HandlerList<ListItemIndexChangedDelegate<T>> moved = new HandlerList<ListItemIndexChangedDelegate<T>>();

        public event ListItemAddedDelegate<T> ItemAddedEvent
        {
            add => added.Add(value);
            remove => added.Remove(value);
        }

        public event ListItemRemovingDelegate<T> ItemRemovingEvent
        {
            add => removing.Add(value);
            remove => removing.Remove(value);
        }

        public event ListItemRemovedDelegate<T> ItemRemovedEvent
        {
            add => removed.Add(value);
            remove => removed.Remove(value);
        }

        public event ListItemChangingDelegate<T> ItemChangingEvent
        {
            add => changing.Add(value);
            remove => changing.Remove(value);
        }

        public event ListItemChangedDelegate<T> ItemChangedEvent
        {
            add => changed.Add(value);
            remove => changed.Remove(value);
        }

        public event ListItemIndexChangedDelegate<T> ItemIndexChangedEvent
        {
            add => moved.Add(value);
            remove => moved.Remove(value);
        }

        public IReadonlySetting<int> CountSetting => countSetting;

        public int Count
        {
            get
            {
                lock (sync)
                {
                    return items.Count;
                }
            }
        }

        public bool IsReadOnly => false;

        /// <summary>Replacing an item with an equal one does nothing.</summary>
        public T this[int index]
        {
            get
            {
                lock (sync)
                {
                    return items[index];
                }
            }
            set
            {
                T prev;
                lock (sync)
                {
                    prev = items[index];
                }

                if (EqualityComparer<T>.Default.Equals(prev, value))
                    return;
                // Changing handlers get the new value, the old one and the index before the write;
                // Changed handlers get only the index after it. Example: setting index 2 from "b"
                // to "c" calls Changing with ("c", "b", 2).
                foreach (var h in changing.Snapshot())
                    h(this, value, prev, index);
                lock (sync)
                {
                    items[index] = value;
                }

                foreach (var h in changed.Snapshot())
                    h(this, index);
            }
        }

        public void Add(T item)
        {
            int index;
            lock (sync)
            {
                items.Add(item);
                // The index is taken inside the lock, so it is the new item's position at the
                // moment it was added, even when other threads add at the same time.
                index = items.Count - 1;
            }

            Added(item, index);
        }

        public void Insert(int index, T item)
        {
            lock (sync)
            {
                items.Insert(index, item);
            }

            // Handlers receive the index that was passed in, which is the position the item took.
            Added(item, index);
        }

        public bool Remove(T item)
        {
            // Removes the first equal item, with the same events as RemoveAt.
            var index = IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            // The item is read first so the Removing handlers and the re-check below know which
            // item is meant.
            var item = this[index];
            foreach (var h in removing.Snapshot())
                h(this, item, index);
            lock (sync)
            {
                // A Removing handler may have changed the list; remove the same item.
                if (index >= items.Count || !EqualityComparer<T>.Default.Equals(items[index], item))
                {
                    index = items.IndexOf(item);
                    // If a handler already removed the item, nothing else happens: there is no
                    // Removed event and no count update.
                    if (index < 0)
                        return;
                }

                items.RemoveAt(index);
            }

            // Removed handlers get the item but no index.
            foreach (var h in removed.Snapshot())
                h(this, item);
            UpdateCount();
        }

        /// <summary>Removes every item that matches; returns how many were removed.</summary>
        public int RemoveAll(Predicate<T> match)
        {
            var count = 0;
            // Walking backwards keeps the indices not yet visited stable, and i < Count guards
            // against handlers shrinking the list. Example: on [1, 2, 3, 4] with an even test,
            // index 3 and then index 1 are removed, leaving [1, 3] and returning 2.
            for (var i = Count - 1; i >= 0; i--)
            {
                if (i < Count && match(this[i]))
                {
                    RemoveAt(i);
                    count++;
                }
            }

            return count;
        }

        /// <summary>Removes the items one by one from the end, each with its events.</summary>
        public void Clear()
        {
            for (var i = Count - 1; i >= 0; i--)
            {
                // Uses the same backwards walk as RemoveAll, so each RemoveAt takes the last item
                // and nothing shifts.
                if (i < Count)
                    RemoveAt(i);
            }
        }

        /// <summary>Moves an item to another index, raising <see cref="ItemIndexChangedEvent"/>.</summary>
        public void Move(int fromIndex, int toIndex)
        {
            // toIndex is a position in the list after the item has been taken out. Example:
            // Move(0, 2) on [a, b, c, d] gives [b, c, a, d].
            if (fromIndex == toIndex)
                return;
            T item;
            lock (sync)
            {
                item = items[fromIndex];
                items.RemoveAt(fromIndex);
                items.Insert(toIndex, item);
            }

            // The count does not change, so CountSetting is left alone.
            foreach (var h in moved.Snapshot())
                h(this, item, fromIndex, toIndex);
        }

        /// <summary>
        /// Changes this list into <paramref name="target"/> (null reads as empty) with the fewest
        /// adds, moves and removals: items already present are moved, not re-added.
        /// </summary>
        public void UpdateToMatch(IList<T> target)
        {
            var cmp = EqualityComparer<T>.Default;
            var count = target?.Count ?? 0;
            for (var i = 0; i < count; i++)
            {
                var wanted = target[i];
                // Positions before i already match target, so only later items are searched.
                // Example: turning [a, b, c] into [c, a] moves c from 2 to 0, giving [c, a, b]; a
                // already matches at 1, and the trailing b is removed.
                if (i < Count && cmp.Equals(this[i], wanted))
                    continue;

                // With duplicates, the first equal item after i is moved, so repeated values are
                // matched in order.
                var found = -1;
                lock (sync)
                {
                    for (var j = i + 1; j < items.Count; j++)
                    {
                        if (cmp.Equals(items[j], wanted))
                        {
                            found = j;
                            break;
                        }
                    }
                }

                if (found >= 0)
                    Move(found, i);
                else
                    Insert(i, wanted);
            }

            // Whatever is left past the target's length is removed from the end.
            while (Count > count)
                RemoveAt(Count - 1);
        }

        public bool Contains(T item)
        {
            lock (sync)
            {
                return items.Contains(item);
            }
        }

        public int IndexOf(T item)
        {
            lock (sync)
            {
                return items.IndexOf(item);
            }
        }

        /// <summary>Calls <paramref name="action"/> on each item of a snapshot of the list.</summary>
        public void ForEach(Action<T> action)
        {
            // Enumerates a copy, so action may add to or remove from the list.
            foreach (var item in this)
                action(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (sync)
            {
                items.CopyTo(array, arrayIndex);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            T[] snapshot;
            lock (sync)
            {
                // Copied under the lock so enumeration sees one consistent state.
                snapshot = items.ToArray();
            }

            return ((IEnumerable<T>)snapshot).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Added(T item, int index)
        {
            foreach (var h in added.Snapshot())
                h(this, item, index);
            // The count setting is updated after the Added handlers have run.
            UpdateCount();
        }

        private void UpdateCount()
        {
            // Reads Count under the lock again, so the setting reflects any change made by
            // handlers.
            countSetting.Value = Count;
        }
    }
}
