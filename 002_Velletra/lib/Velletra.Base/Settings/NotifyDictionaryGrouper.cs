using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Splits a notify dictionary into groups: <see cref="Result"/> maps each group key,
    /// <c>groupOf(key, value)</c>, to a live dictionary of that group's entries. A group appears
    /// with its first entry and goes away with its last. The group is chosen when an entry is added
    /// or replaced.
    /// </summary>
    public class NotifyDictionaryGrouper<TKey, TValue, TGroup> : IDisposable
    {
        private readonly object sync = new object();
        private readonly IReadonlyNotifyDictionary<TKey, TValue> source;
        private readonly Func<TKey, TValue, TGroup> groupOf;
        private readonly NotifyDictionary<TGroup, IReadonlyNotifyDictionary<TKey, TValue>> result = new NotifyDictionary<TGroup, IReadonlyNotifyDictionary<TKey, TValue>>();
        private readonly Dictionary<TGroup, NotifyDictionary<TKey, TValue>> groups = new Dictionary<TGroup, NotifyDictionary<TKey, TValue>>();
        private readonly Dictionary<TKey, TGroup> groupOfKey = new Dictionary<TKey, TGroup>();
        private readonly IHook sourceHook;

        public NotifyDictionaryGrouper(IReadonlyNotifyDictionary<TKey, TValue> source, Func<TKey, TValue, TGroup> groupOf)
        {
            this.source = source;
            this.groupOf = groupOf;
            sourceHook = DictionaryHooks.HookAll(source, Update);
            foreach (var key in source.Keys.ToList())
                Update(key);
        }

        public NotifyDictionary<TGroup, IReadonlyNotifyDictionary<TKey, TValue>> Result => result;

        private void Update(TKey key)
        {
            lock (sync)
            {
                var present = source.TryGetValue(key, out var value);
                var newGroup = present ? groupOf(key, value) : default;
                if (groupOfKey.TryGetValue(key, out var oldGroup) && (!present || !EqualityComparer<TGroup>.Default.Equals(oldGroup, newGroup)))
                {
                    var old = groups[oldGroup];
                    old.Remove(key);
                    groupOfKey.Remove(key);
                    if (old.Count == 0)
                    {
                        groups.Remove(oldGroup);
                        result.Remove(oldGroup);
                    }
                }

                if (!present)
                    return;
                if (!groups.TryGetValue(newGroup, out var group))
                {
                    group = new NotifyDictionary<TKey, TValue>();
                    group[key] = value;
                    groups[newGroup] = group;
                    groupOfKey[key] = newGroup;
                    result[newGroup] = group;
                    return;
                }

                groupOfKey[key] = newGroup;
                group[key] = value;
            }
        }

        /// <summary>Stops following the source; the groups keep their entries.</summary>
        public void Dispose()
        {
            sourceHook.Dispose();
        }
    }
}
