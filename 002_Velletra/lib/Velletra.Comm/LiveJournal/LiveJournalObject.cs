using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// The operations of one thing of the room (an object, a board, a part): the things created in it, the
    /// modifications made to it and the updates of its properties, in journal order. Visualizers watch it
    /// through the entry watchers, which follow undo, redo and removals.
    /// </summary>
    public class LiveJournalObject
    {
        private readonly List<LiveJournalEntry> entries = new List<LiveJournalEntry>();
        private readonly HashSet<LiveJournalEntry> entrySet = new HashSet<LiveJournalEntry>();
        private readonly NotifyDictionary<string, OpInfo<OpLive>> liveOps = new NotifyDictionary<string, OpInfo<OpLive>>();

        internal LiveJournalObject(LiveJournal journal, PropertyId id)
        {
            Journal = journal;
            Id = id;
        }

        public LiveJournal Journal { get; }

        /// <summary>The object's absolute id (<see cref="PropertyId.Root"/> for the room).</summary>
        public PropertyId Id { get; }

        /// <summary>Every operation of the object by entry id, in effect or not (see <see cref="OpInfo{TOp}.Visible"/>).</summary>
        public IReadonlyNotifyDictionary<string, OpInfo<OpLive>> LiveOps => liveOps;

        /// <summary>The object's entries in journal order.</summary>
        public IReadOnlyList<LiveJournalEntry> Entries => entries;

        /// <summary>Raised after entries were added, removed or taken in or out of effect, with those entries.</summary>
        internal event Action<IReadOnlyList<LiveJournalEntry>> EntriesChanged;

        internal bool Contains(LiveJournalEntry entry)
        {
            return entrySet.Contains(entry);
        }

        /// <summary>
        /// Every visible <typeparamref name="TOp"/> of the object, the one with the latest journal position per
        /// key: a later operation for the same key (a moved line, a replaced image) takes the earlier one's
        /// place, and an undo brings the earlier one back. Operations whose key is null are left out.
        /// </summary>
        public LiveJournalObjectKeyedEntryWatcher<TKey, TOp> GetMultiEntryWatcher<TKey, TOp>(Func<TOp, TKey> keyFn) where TOp : OpLive
        {
            return new LiveJournalObjectKeyedEntryWatcher<TKey, TOp>(this, info => keyFn(info.Op));
        }

        /// <summary>As <see cref="GetMultiEntryWatcher{TKey,TOp}(Func{TOp,TKey})"/>, keyed on the whole entry.</summary>
        public LiveJournalObjectKeyedEntryWatcher<TKey, TOp> GetMultiEntryWatcher<TKey, TOp>(Func<OpInfo<TOp>, TKey> keyFn) where TOp : OpLive
        {
            return new LiveJournalObjectKeyedEntryWatcher<TKey, TOp>(this, keyFn);
        }

        /// <summary>Every visible <typeparamref name="TOp"/> of the object, in journal order.</summary>
        public LiveJournalObjectMultiEntryWatcher<TOp> GetOriginalMultiEntryWatcher<TOp>() where TOp : OpLive
        {
            return new LiveJournalObjectMultiEntryWatcher<TOp>(this);
        }

        /// <summary>The latest visible <typeparamref name="TOp"/> of the object.</summary>
        public LiveJournalObjectSingleEntryWatcher<TOp> GetSingleEntryWatcher<TOp>() where TOp : OpLive
        {
            return new LiveJournalObjectSingleEntryWatcher<TOp>(this);
        }

        internal void Apply(List<LiveJournalEntry> added, List<LiveJournalEntry> removed, List<LiveJournalEntry> changed)
        {
            var affected = new List<LiveJournalEntry>();
            foreach (var e in removed)
            {
                if (!entrySet.Remove(e))
                    continue;
                entries.Remove(e);
                liveOps.Remove(e.Id);
                affected.Add(e);
            }

            foreach (var e in added)
            {
                if (!entrySet.Add(e))
                    continue;
                var index = entries.Count;
                while (index > 0 && entries[index - 1].Seq > e.Seq)
                    index--;
                entries.Insert(index, e);
                liveOps[e.Id] = e.As<OpLive>();
                affected.Add(e);
            }

            foreach (var e in changed)
            {
                if (entrySet.Contains(e) && !affected.Contains(e))
                    affected.Add(e);
            }

            if (affected.Count > 0)
                EntriesChanged?.Invoke(affected);
        }

        public override string ToString()
        {
            return $"Journal object {Id} ({entries.Count} entries)";
        }
    }
}
