using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Keeps <see cref="Result"/> as the source list with each item translated, in the same order.
    /// Each source item is translated once, when it arrives (or is replaced); moves and removals
    /// carry the translated item along.
    /// </summary>
    public class NotifyListTranslator<TIn, TOut> : IDisposable
    {
        private readonly IReadonlyNotifyList<TIn> source;
        private readonly Func<TIn, TOut> translate;
        private readonly NotifyList<TOut> result;
        private readonly ListItemAddedDelegate<TIn> onAdded;
        private readonly ListItemRemovingDelegate<TIn> onRemoving;
        private readonly ListItemChangedDelegate<TIn> onChanged;
        private readonly ListItemIndexChangedDelegate<TIn> onMoved;
        private bool disposed;

        public NotifyListTranslator(IReadonlyNotifyList<TIn> source, Func<TIn, TOut> translate)
            : this(source, new NotifyList<TOut>(), translate)
        {
        }

        /// <summary>Translates into <paramref name="destination"/>, which it clears first.</summary>
        public NotifyListTranslator(IReadonlyNotifyList<TIn> source, NotifyList<TOut> destination, Func<TIn, TOut> translate)
        {
            this.source = source;
            this.translate = translate;
            result = destination;
            result.Clear();
            onAdded = (l, item, index) => result.Insert(index, translate(item));
            onRemoving = (l, item, index) => result.RemoveAt(index);
            onChanged = (l, index) => result[index] = translate(l[index]);
            onMoved = (l, item, prev, index) => result.Move(prev, index);
            foreach (var item in source)
                result.Add(translate(item));
            source.ItemAddedEvent += onAdded;
            source.ItemRemovingEvent += onRemoving;
            source.ItemChangedEvent += onChanged;
            source.ItemIndexChangedEvent += onMoved;
        }

        public NotifyList<TOut> Result => result;

        /// <summary>Stops following the source; the result keeps its items.</summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            source.ItemAddedEvent -= onAdded;
            source.ItemRemovingEvent -= onRemoving;
            source.ItemChangedEvent -= onChanged;
            source.ItemIndexChangedEvent -= onMoved;
        }
    }
}
