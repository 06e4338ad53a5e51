/*
 * Sets VisibleOperation to the last visible entry in the journal object that is of type TOp,
 * rescanning all entries on every change.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>Follows the visible operation of one type that is latest in a journal object (null when none is).</summary>
    public class LiveJournalObjectSingleEntryWatcher<TOp> where TOp : OpLive
    {
        private readonly LiveJournalObject journalObject;
        private readonly Setting<OpInfo<TOp>> visibleOperation = new Setting<OpInfo<TOp>>();

        internal LiveJournalObjectSingleEntryWatcher(LiveJournalObject journalObject)
        {
            this.journalObject = journalObject;
            journalObject.EntriesChanged += OnEntriesChanged;
            OnEntriesChanged(journalObject.Entries);
        }

        public IReadonlySetting<OpInfo<TOp>> VisibleOperation => visibleOperation;

        private void OnEntriesChanged(IReadOnlyList<LiveJournalEntry> affected)
        {
            OpInfo<TOp> winner = null;
            var entries = journalObject.Entries;
            // The scan goes back from the end. If As gives null for a visible entry, winner stays
            // null and the scan goes on.
            for (var i = entries.Count - 1; i >= 0 && winner == null; i--)
            {
                if (entries[i].Visible.Value)
                    winner = entries[i].As<TOp>();
            }
            visibleOperation.Value = winner;
        }
    }
}
