using System;
using System.Collections.Generic;

namespace Velletra.Base.Collections
{
    /// <summary>
    /// A priority queue: <see cref="Pop"/> returns the value with the smallest key. Values with
    /// equal keys come out in insertion order.
    /// </summary>
    public class MinHeap<T>
    {
        struct Entry
        {
            public double Key;
            public long Order;
            public T Value;
        }

        readonly List<Entry> heap = new List<Entry>();
        long insertions;

        public int Count => heap.Count;

        public void Insert(double key, T value)
        {
            heap.Add(new Entry { Key = key, Order = insertions++, Value = value });
            var i = heap.Count - 1;
            while (i > 0)
            {
                var parent = (i - 1) / 2;
                if (!Less(heap[i], heap[parent]))
                    break;
                Swap(i, parent);
                i = parent;
            }
        }

        /// <summary>The smallest key; throws when the heap is empty.</summary>
        public double PeekKey()
        {
            if (heap.Count == 0)
                throw new InvalidOperationException("MinHeap is empty");
            return heap[0].Key;
        }

        /// <summary>Removes and returns the value with the smallest key; throws when empty.</summary>
        public T Pop()
        {
            if (heap.Count == 0)
                throw new InvalidOperationException("MinHeap is empty");
            var top = heap[0].Value;
            var last = heap.Count - 1;
            heap[0] = heap[last];
            heap.RemoveAt(last);
            var i = 0;
            while (true)
            {
                int l = 2 * i + 1, r = l + 1, m = i;
                if (l < heap.Count && Less(heap[l], heap[m]))
                    m = l;
                if (r < heap.Count && Less(heap[r], heap[m]))
                    m = r;
                if (m == i)
                    break;
                Swap(i, m);
                i = m;
            }
            return top;
        }

        static bool Less(Entry a, Entry b) => a.Key < b.Key || (a.Key == b.Key && a.Order < b.Order);

        void Swap(int i, int j)
        {
            var t = heap[i];
            heap[i] = heap[j];
            heap[j] = t;
        }
    }
}
