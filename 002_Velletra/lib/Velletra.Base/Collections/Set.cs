using System.Collections;
using System.Collections.Generic;

namespace Velletra.Base.Collections
{
    /// <summary>
    /// A set of distinct values.
    /// </summary>
    public class Set<T> : IEnumerable<T>
    {
        readonly HashSet<T> items;

        public Set()
        {
            items = new HashSet<T>();
        }

        /// <summary>Adds the value; false when it was already there.</summary>
        public bool Insert(T value) => items.Add(value);

        public bool Contains(T value) => items.Contains(value);

        /// <summary>Removes the value; false when it was not there.</summary>
        public bool Remove(T value) => items.Remove(value);

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
