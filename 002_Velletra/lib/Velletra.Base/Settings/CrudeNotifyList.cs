using System.Collections;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A list that does not announce single changes: the owner changes it freely and then calls
    /// <see cref="NotifyChanges"/> once, which raises <see cref="ChangesOccured"/>.
    /// </summary>
    public class CrudeNotifyList<T> : IReadOnlyList<T>
    {
        private readonly List<T> items = new List<T>();

        public event System.Action ChangesOccured;

        public int Count => items.Count;

        public T this[int index] => items[index];

        public void Add(T item)
        {
            items.Add(item);
        }

        public bool Remove(T item)
        {
            return items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        /// <summary>Tells the listeners that the list changed.</summary>
        public void NotifyChanges()
        {
            ChangesOccured?.Invoke();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
