using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the source's items in sorted order. A new item goes after the
    /// items it compares equal to; items are placed when they arrive, so a change inside an item
    /// that alters its order is seen only on the next <see cref="ReplaceOrder"/>.
    /// </summary>
    public class NotifyListSorter<T> : IDisposable
    {
        private readonly IReadonlyNotifyList<T> source;
        private readonly NotifyList<T> result = new NotifyList<T>();
        private readonly ListItemAddedDelegate<T> onAdded;
        private readonly ListItemRemovedDelegate<T> onRemoved;
        private readonly ListItemChangingDelegate<T> onChanging;
        private IComparer<T> order;
        private bool disposed;

        public NotifyListSorter(IReadonlyNotifyList<T> source, IComparer<T> order)
        {
            this.source = source;
            this.order = order;
            onAdded = (l, item, index) => Place(item);
            onRemoved = (l, item) => result.Remove(item);
            onChanging = (l, replacement, prev, index) =>
            {
                result.Remove(prev);
                Place(replacement);
            };
            foreach (var item in source)
                Place(item);
            source.ItemAddedEvent += onAdded;
            source.ItemRemovedEvent += onRemoved;
            source.ItemChangingEvent += onChanging;
        }

        public NotifyList<T> Result => result;

        /// <summary>Sorts by a new order, moving the items that change place.</summary>
        public void ReplaceOrder(IComparer<T> newOrder)
        {
            order = newOrder;
            // OrderBy is a stable sort, so equal items keep their source order.
            result.UpdateToMatch(source.OrderBy(x => x, order).ToList());
        }

        private void Place(T item)
        {
            var index = result.Count;
            for (var i = 0; i < result.Count; i++)
            {
                if (order.Compare(item, result[i]) < 0)
                {
                    index = i;
                    break;
                }
            }

            result.Insert(index, item);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            source.ItemAddedEvent -= onAdded;
            source.ItemRemovedEvent -= onRemoved;
            source.ItemChangingEvent -= onChanging;
        }
    }
}
