using System.Collections.Generic;
using System.Linq;

namespace Velletra.EngineConnector.Content
{
    /// <summary>
    /// Unity objects under string keys (holo component ids or tags), looked up both ways. Entries
    /// may be edited in place; <see cref="RebakeDictionaries"/> then refreshes the lookups.
    /// Serialized, so an instantiated copy of a built model keeps its entries, and its lookups are
    /// rebuilt from them once it is read back.
    /// </summary>
    [System.Serializable]
    public class TaggedObjectCollection : UnityEngine.ISerializationCallbackReceiver
    {
        [System.Serializable]
        public class Entry
        {
            public string Id;
            public UnityEngine.Object Object;

            public Entry(string id, UnityEngine.Object obj)
            {
                Id = id;
                Object = obj;
            }
        }

        public List<Entry> Components = new List<Entry>();

        readonly Dictionary<string, List<UnityEngine.Object>> byKey = new Dictionary<string, List<UnityEngine.Object>>();
        readonly Dictionary<UnityEngine.Object, List<string>> byObject = new Dictionary<UnityEngine.Object, List<string>>();

        public void Add(string id, UnityEngine.Object obj)
        {
            Components.Add(new Entry(id, obj));
            Index(Components[Components.Count - 1]);
        }

        /// <summary>The objects under the key; null when there are none.</summary>
        public List<UnityEngine.Object> GetByKey(string key) => key != null && byKey.TryGetValue(key, out var l) ? l : null;

        public UnityEngine.Object GetFirstByKey(string key) => GetByKey(key)?.FirstOrDefault();

        /// <summary>The keys of the object; empty when it has none.</summary>
        public List<string> GetByObject(UnityEngine.Object obj) =>
            obj is object && byObject.TryGetValue(obj, out var l) ? l : new List<string>();

        public string GetFirstByObject(UnityEngine.Object obj) => GetByObject(obj).FirstOrDefault();

        /// <summary>Rebuilds the lookups from <see cref="Components"/>.</summary>
        public void RebakeDictionaries()
        {
            byKey.Clear();
            byObject.Clear();
            foreach (var e in Components)
                Index(e);
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize() => RebakeDictionaries();

        void Index(Entry e)
        {
            if (e.Id == null || e.Object is null)
                return;
            if (!byKey.TryGetValue(e.Id, out var objs))
                byKey[e.Id] = objs = new List<UnityEngine.Object>();
            objs.Add(e.Object);
            if (!byObject.TryGetValue(e.Object, out var ids))
                byObject[e.Object] = ids = new List<string>();
            ids.Add(e.Id);
        }
    }
}
