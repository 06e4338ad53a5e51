/*
 * Keeps ActiveOps pointing, for each key, at the visible entry with the highest Seq among the
 * journal object's entries of type TOp. byKey holds every such entry still in the journal, visible
 * or not, sorted by Seq, so undo or redo needs only a rescan of one key. Each EntriesChanged batch
 * first updates the lists, then reselects once for every key it touched.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// Follows the visible operations of one type in a journal object, one per key: for each key the visible
    /// operation latest in the journal. <see cref="ActiveOps"/> changes as operations arrive, are undone or
    /// redone, and as previews are replaced.
    /// </summary>
    public class LiveJournalObjectKeyedEntryWatcher<TKey, TOp> where TOp : OpLive
    {
        private readonly LiveJournalObject journalObject;
        private readonly Func<OpInfo<TOp>, TKey> keyFn;
        /// <summary>
        /// Entries per key in ascending Seq; a key is dropped when its list becomes empty.
        /// </summary>
        private readonly Dictionary<TKey, List<LiveJournalEntry>> byKey = new Dictionary<TKey, List<LiveJournalEntry>>();

        internal LiveJournalObjectKeyedEntryWatcher(LiveJournalObject journalObject, Func<OpInfo<TOp>, TKey> keyFn)
        {
            this.journalObject = journalObject;
            this.keyFn = keyFn;
            journalObject.EntriesChanged += OnEntriesChanged;
            // Runs once on the current entries, so ActiveOps starts filled in.
            OnEntriesChanged(journalObject.Entries);
        }

        /// <summary>The operation in effect for each key.</summary>
        public NotifyDictionary<TKey, OpInfo<TOp>> ActiveOps { get; } = new NotifyDictionary<TKey, OpInfo<TOp>>();

        /// <summary>Stops following the journal; <see cref="ActiveOps"/> keeps its last state.</summary>
        public void Shutdown()
        {
            journalObject.EntriesChanged -= OnEntriesChanged;
        }

        private void OnEntriesChanged(IReadOnlyList<LiveJournalEntry> affected)
        {
            var keys = new List<TKey>();
            foreach (var entry in affected)
            {
                var info = entry.As<TOp>();
                if (info == null)
                    continue;
                var key = keyFn(info);
                // Entries whose key is null are not followed.
                if (key == null)
                    continue;
                if (!byKey.TryGetValue(key, out var list))
                {
                    list = new List<LiveJournalEntry>();
                    byKey.Add(key, list);
                }

                // An entry already listed and still in the journal stays in place, but its key is
                // still reselected, for example after its visibility changed.
                var present = list.Contains(entry);
                if (journalObject.Contains(entry) && !present)
                {
                    var index = list.Count;
                    // Insertion walks back from the end, so entries arriving in order are appended
                    // at once; for example, Seqs 3 and 7 plus a new 5 give 3, 5, 7.
                    while (index > 0 && list[index - 1].Seq > entry.Seq)
                        index--;
                    list.Insert(index, entry);
                }
                else if (!journalObject.Contains(entry) && present)
                {
                    list.Remove(entry);
                }

                if (!keys.Contains(key))
                    keys.Add(key);
            }

            foreach (var key in keys)
                Reselect(key);
        }

        private void Reselect(TKey key)
        {
            OpInfo<TOp> winner = null;
            var list = byKey[key];
            // Scanning from the highest Seq down, the first visible entry wins.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Visible.Value)
                {
                    winner = list[i].As<TOp>();
                    break;
                }
            }

            // Empty lists are removed so byKey doesn't keep keys with no entries.
            if (list.Count == 0)
                byKey.Remove(key);

            if (winner == null)
                ActiveOps.Remove(key);
            else
                ActiveOps[key] = winner;
        }
    }
}
