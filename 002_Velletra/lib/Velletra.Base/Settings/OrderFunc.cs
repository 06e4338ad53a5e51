using System;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A sort order for the list sorters: a comparison, optionally reversed.
    /// </summary>
    public class OrderFunc<T> : IComparer<T>
    {
        private readonly Comparison<T> comparison;
        private readonly bool reverse;

        public OrderFunc(Comparison<T> comparison, bool reverse = false)
        {
            this.comparison = comparison;
            this.reverse = reverse;
        }

        public int Compare(T a, T b)
        {
            var c = comparison(a, b);
            return reverse ? -c : c;
        }
    }
}
