using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Picks one value out of a notify dictionary: each entry is scored with
    /// <c>score(parameter.Value, key, value)</c>, entries scoring null or below zero are rejected,
    /// and the highest score wins (the first one met on a tie). It reads <c>defaultValue</c> when
    /// nothing qualifies, and follows both the dictionary and the parameter.
    /// </summary>
    public class NotifyDictionarySelectorSettingDynamic<TKey, TParam, TValue> : ADerivedSetting<TValue>
    {
        private readonly IReadonlyNotifyDictionary<TKey, TValue> dict;
        private readonly IReadonlySetting<TParam> parameter;
        private readonly Func<TParam, TKey, TValue, float?> score;
        private readonly TValue defaultValue;
        private IHook dictHook;
        private IHook paramHook;

        public NotifyDictionarySelectorSettingDynamic(IReadonlyNotifyDictionary<TKey, TValue> dict, IReadonlySetting<TParam> parameter, Func<TParam, TKey, TValue, float?> score, TValue defaultValue)
        {
            this.dict = dict;
            this.parameter = parameter;
            this.score = score;
            this.defaultValue = defaultValue;
        }

        protected override TValue Compute()
        {
            if (dict == null)
                return defaultValue;
            var p = parameter == null ? default : parameter.Value;
            var best = defaultValue;
            float? bestScore = null;
            foreach (var pair in dict)
            {
                var s = score(p, pair.Key, pair.Value);
                if (s == null || s < 0 || (bestScore != null && s <= bestScore))
                    continue;
                bestScore = s;
                best = pair.Value;
            }

            return best;
        }

        protected override void HookSources()
        {
            dictHook = DictionaryHooks.HookAll(dict, k => SourceChanged());
            paramHook = parameter?.Hook((Action)SourceChanged);
        }

        protected override void UnhookSources()
        {
            dictHook?.Dispose();
            paramHook?.Dispose();
            dictHook = null;
            paramHook = null;
        }
    }
}
