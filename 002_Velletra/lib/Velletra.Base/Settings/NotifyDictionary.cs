/*
 * Wraps a Dictionary behind one lock and reports changes through three events and a count setting.
 * Every mutator changes the inner dictionary inside the lock, then leaves the lock before raising
 * its event and updating CountSetting. Handlers can therefore read or change the dictionary
 * without deadlocking. Readers such as Keys, Values and the enumerator copy the contents under the
 * lock.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A dictionary that raises an event for each key added, replaced or removed, after the change
    /// and outside its lock. Setting a key to an equal value does nothing. Enumeration walks a
    /// snapshot.
    /// </summary>
    public class NotifyDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadonlyNotifyDictionary<TKey, TValue>
    {
        private readonly object sync = new object();
        private readonly Dictionary<TKey, TValue> items = new Dictionary<TKey, TValue>();
        /// <summary>
        /// Mirrors Count for observers. It is updated only after adds and removals, since a replace
        /// keeps the count.
        /// </summary>
        private readonly Setting<int> countSetting = new Setting<int>(0);

        public event DictionaryItemAddedDelegate<TKey, TValue> ItemAddedEvent;
        public event DictionaryItemChangedDelegate<TKey, TValue> ItemChangedEvent;
        public event DictionaryItemRemovedDelegate<TKey, TValue> ItemRemovedEvent;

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

        /// <summary>Reading a missing key throws; writing adds or replaces.</summary>
        public TValue this[TKey key]
        {
            get
            {
                lock (sync)
                {
                    return items[key];
                }
            }
            set
            {
                bool existed;
                TValue prev;
                lock (sync)
                {
                    // Reading the old value in the same lock as the write decides whether this is
                    // an add or a replace, and gives the replaced value to ItemChangedEvent.
                    existed = items.TryGetValue(key, out prev);
                    if (existed && EqualityComparer<TValue>.Default.Equals(prev, value))
                        return;
                    items[key] = value;
                }

                if (existed)
                {
                    // Handlers get the key, then the new value, then the replaced one.
                    ItemChangedEvent?.Invoke(key, value, prev);
                }
                else
                {
                    ItemAddedEvent?.Invoke(key, value);
                    // Count is read again after the handlers have run, so the setting shows the
                    // size at that moment, including any change the handlers made.
                    countSetting.Value = Count;
                }
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                lock (sync)
                {
                    // Returns a copy: changing it does not touch the dictionary, and it stays
                    // valid while the dictionary changes.
                    return items.Keys.ToList();
                }
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                lock (sync)
                {
                    return items.Values.ToList();
                }
            }
        }

        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => Keys;

        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => Values;

        /// <summary>Adds a new key; an existing key throws.</summary>
        public void Add(TKey key, TValue value)
        {
            lock (sync)
            {
                // A duplicate key throws here, before any event is raised.
                items.Add(key, value);
            }

            ItemAddedEvent?.Invoke(key, value);
            countSetting.Value = Count;
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            TValue value;
            lock (sync)
            {
                // The removed value is captured so ItemRemovedEvent can report it.
                if (!items.Remove(key, out value))
                    return false;
            }

            ItemRemovedEvent?.Invoke(key, value);
            countSetting.Value = Count;
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes the key only when it holds an equal value.
            return Contains(item) && Remove(item.Key);
        }

        /// <summary>Removes the keys one by one, each with its event.</summary>
        public void Clear()
        {
            // Keys is a copy, so removing inside the loop is allowed; keys that handlers add
            // during the loop are not removed.
            foreach (var key in Keys)
                Remove(key);
        }

        public bool ContainsKey(TKey key)
        {
            lock (sync)
            {
                return items.ContainsKey(key);
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (sync)
            {
                return items.TryGetValue(item.Key, out var v) && EqualityComparer<TValue>.Default.Equals(v, item.Value);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (sync)
            {
                return items.TryGetValue(key, out value);
            }
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Copies under the lock, so the array receives one consistent state.
            lock (sync)
            {
                ((ICollection<KeyValuePair<TKey, TValue>>)items).CopyTo(array, arrayIndex);
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            List<KeyValuePair<TKey, TValue>> snapshot;
            lock (sync)
            {
                // Copying under the lock lets callers enumerate while other threads or handlers
                // change the dictionary.
                snapshot = items.ToList();
            }

            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
