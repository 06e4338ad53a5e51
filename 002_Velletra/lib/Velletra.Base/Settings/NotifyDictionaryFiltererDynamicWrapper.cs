using System;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A dynamic filterer whose filter is chosen by a setting: <c>filterFor(setting.Value)</c>.
    /// When the setting changes, every entry is filtered again with the new filter.
    /// </summary>
    public class NotifyDictionaryFiltererDynamicWrapper<TKey, TValue, TSetting> : IDisposable
    {
        private readonly NotifyDictionaryFiltererDynamic<TKey, TValue> filterer;
        private readonly IHook settingHook;

        public NotifyDictionaryFiltererDynamicWrapper(IReadonlyNotifyDictionary<TKey, TValue> source, Func<TKey, TValue, Action, IEnumerable<IDisposable>> hooksFor, IReadonlySetting<TSetting> setting, Func<TSetting, Func<TKey, TValue, bool>> filterFor)
        {
            filterer = new NotifyDictionaryFiltererDynamic<TKey, TValue>(source, filterFor(setting.Value), hooksFor);
            settingHook = setting.Hook(s => filterer.ReplaceFilter(filterFor(s)));
        }

        public NotifyDictionary<TKey, TValue> Result => filterer.Result;

        public void Dispose()
        {
            settingHook.Dispose();
            filterer.Dispose();
        }
    }
}
