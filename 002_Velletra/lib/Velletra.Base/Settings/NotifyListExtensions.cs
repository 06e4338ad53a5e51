using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Live queries and subscriptions on notify lists.
    /// </summary>
    public static class NotifyListExtensions
    {
        /// <summary>A live translation of each item; dispose it to stop following.</summary>
        public static NotifyListTranslator<T, TOut> Translating<T, TOut>(this IReadonlyNotifyList<T> list, Func<T, TOut> translate)
        {
            return new NotifyListTranslator<T, TOut>(list, translate);
        }

        /// <summary>A live translation of each item; dispose it to stop following.</summary>
        public static NotifyListTranslator<T, TOut> TranslateList<T, TOut>(this IReadonlyNotifyList<T> list, Func<T, TOut> translate)
        {
            return new NotifyListTranslator<T, TOut>(list, translate);
        }

        /// <summary>
        /// Calls <paramref name="onItem"/> for each item now, in order, and then for each item
        /// added. Disposing the hook stops it.
        /// </summary>
        public static IHook BindListSequence<T>(this IReadonlyNotifyList<T> list, Action<T> onItem)
        {
            return list.BindAll(onItem, null);
        }

        /// <summary>Whether the list holds <paramref name="item"/>, kept up to date.</summary>
        public static IReadonlySetting<bool> HasValueSetting<T>(this IReadonlyNotifyList<T> list, T item)
        {
            return new NotifyListTranslatingSetting<T, bool>(list, l => l.Contains(item));
        }

        /// <summary>Whether any item matches, kept up to date.</summary>
        public static IReadonlySetting<bool> HasAnySetting<T>(this IReadonlyNotifyList<T> list, Func<T, bool> match)
        {
            return new NotifyListTranslatingSetting<T, bool>(list, l => l.Any(match));
        }

        /// <summary>Whether the list has any item, kept up to date.</summary>
        public static IReadonlySetting<bool> HasValue<T>(this IReadonlyNotifyList<T> list)
        {
            return list.CountSetting.Translating(c => c > 0);
        }

        /// <summary>The first item that matches (default if none), kept up to date.</summary>
        public static IReadonlySetting<T> GetFirstSetting<T>(this IReadonlyNotifyList<T> list, Func<T, bool> match)
        {
            return new NotifyListTranslatingSetting<T, T>(list, l => l.FirstOrDefault(match));
        }

        /// <summary>Whether the list holds <paramref name="item"/>.</summary>
        public static bool Contains<T>(this IReadonlyNotifyList<T> list, T item)
        {
            return list.IndexOf(item) >= 0;
        }

        /// <summary>The index of <paramref name="item"/>, or -1.</summary>
        public static int IndexOf<T>(this IReadonlyNotifyList<T> list, T item)
        {
            var cmp = EqualityComparer<T>.Default;
            return list.IndexOf(x => cmp.Equals(x, item));
        }

        /// <summary>The index of the first item that matches, or -1.</summary>
        public static int IndexOf<T>(this IReadonlyNotifyList<T> list, Func<T, bool> match)
        {
            var i = 0;
            foreach (var item in list)
            {
                if (match(item))
                    return i;
                i++;
            }

            return -1;
        }

        /// <summary>
        /// Calls <paramref name="onAdd"/> for each item now and for each item added later, and
        /// <paramref name="onRemove"/> for each item removed; a replaced item counts as removed and
        /// its replacement as added. Disposing the hook stops it.
        /// </summary>
        public static IHook BindAll<T>(this IReadonlyNotifyList<T> list, Action<T> onAdd, Action<T> onRemove)
        {
            ListItemAddedDelegate<T> added = (l, item, index) => onAdd?.Invoke(item);
            ListItemRemovedDelegate<T> removed = (l, item) => onRemove?.Invoke(item);
            ListItemChangingDelegate<T> changing = (l, replacement, prev, index) => onRemove?.Invoke(prev);
            ListItemChangedDelegate<T> changed = (l, index) => onAdd?.Invoke(l[index]);
            list.ItemAddedEvent += added;
            list.ItemRemovedEvent += removed;
            list.ItemChangingEvent += changing;
            list.ItemChangedEvent += changed;
            foreach (var item in list)
                onAdd?.Invoke(item);
            return new ActionHook(() =>
            {
                list.ItemAddedEvent -= added;
                list.ItemRemovedEvent -= removed;
                list.ItemChangingEvent -= changing;
                list.ItemChangedEvent -= changed;
            });
        }
    }
}
