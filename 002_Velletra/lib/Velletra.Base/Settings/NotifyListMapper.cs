using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Like <see cref="NotifyListTranslator{TIn,TOut}"/>, but a replaced source item updates the
    /// existing result item in place through the update callback instead of creating a new one.
    /// Nothing is mapped until <see cref="BeginMapping"/>.
    /// </summary>
    public class NotifyListMapper<TIn, TOut> : IDisposable
    {
        private readonly IReadonlyNotifyList<TIn> source;
        private readonly NotifyList<TOut> result = new NotifyList<TOut>();
        private Func<TIn, TOut> create;
        private Action<int, TIn, TOut> update;
        private readonly ListItemAddedDelegate<TIn> onAdded;
        private readonly ListItemRemovingDelegate<TIn> onRemoving;
        private readonly ListItemChangedDelegate<TIn> onChanged;
        private readonly ListItemIndexChangedDelegate<TIn> onMoved;
        private bool mapping;

        public NotifyListMapper(IReadonlyNotifyList<TIn> source)
        {
            this.source = source;
            onAdded = (l, item, index) => result.Insert(index, create(item));
            onRemoving = (l, item, index) => result.RemoveAt(index);
            onChanged = (l, index) =>
            {
                if (update != null)
                    update(index, l[index], result[index]);
                else
                    result[index] = create(l[index]);
            };
            onMoved = (l, item, prev, index) => result.Move(prev, index);
        }

        public NotifyList<TOut> Result => result;

        /// <summary>
        /// Maps the source's current items with <paramref name="create"/> and follows the source
        /// from now on; <paramref name="update"/> (index, new source item, existing result item)
        /// handles a replaced source item.
        /// </summary>
        public void BeginMapping(Func<TIn, TOut> create, Action<int, TIn, TOut> update = null)
        {
            this.create = create;
            this.update = update;
            if (mapping)
                return;
            mapping = true;
            foreach (var item in source)
                result.Add(create(item));
            source.ItemAddedEvent += onAdded;
            source.ItemRemovingEvent += onRemoving;
            source.ItemChangedEvent += onChanged;
            source.ItemIndexChangedEvent += onMoved;
        }

        /// <summary>Stops following the source; the result keeps its items.</summary>
        public void Dispose()
        {
            if (!mapping)
                return;
            mapping = false;
            source.ItemAddedEvent -= onAdded;
            source.ItemRemovingEvent -= onRemoving;
            source.ItemChangedEvent -= onChanged;
            source.ItemIndexChangedEvent -= onMoved;
        }
    }
}
