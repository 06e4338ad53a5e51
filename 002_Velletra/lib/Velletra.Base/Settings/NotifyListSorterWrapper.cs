using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A sorter whose order is chosen by a setting: <c>orderFor(setting.Value)</c>. When the
    /// setting changes, <see cref="Result"/> is re-sorted in place.
    /// </summary>
    public class NotifyListSorterWrapper<T, TKey> : IDisposable
    {
        private readonly NotifyListSorter<T> sorter;
        private readonly IHook settingHook;

        public NotifyListSorterWrapper(IReadonlyNotifyList<T> source, IReadonlySetting<TKey> setting, Func<TKey, OrderFunc<T>> orderFor)
        {
            sorter = new NotifyListSorter<T>(source, orderFor(setting.Value));
            settingHook = setting.Hook(key => sorter.ReplaceOrder(orderFor(key)));
        }

        public NotifyList<T> Result => sorter.Result;

        public void Dispose()
        {
            settingHook.Dispose();
            sorter.Dispose();
        }
    }
}
