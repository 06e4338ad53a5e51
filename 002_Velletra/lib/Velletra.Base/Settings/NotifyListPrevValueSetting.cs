using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Tracks the item just before a given item in a list: <see cref="PrevValueSetting"/> is that
    /// item, or the default while the item is first or not in the list.
    /// </summary>
    public class NotifyListPrevValueSetting<T> : IDisposable
    {
        private readonly NotifyListTranslatingSetting<T, T> prev;

        public NotifyListPrevValueSetting(T item, IReadonlyNotifyList<T> list)
        {
            prev = new NotifyListTranslatingSetting<T, T>(list, l =>
            {
                var index = l.IndexOf(item);
                return index > 0 ? l[index - 1] : default;
            });
        }

        public IReadonlySetting<T> PrevValueSetting => prev;

        public void Dispose()
        {
            prev.Dispose();
        }
    }
}
