using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// Follows every visible operation of one type in a journal object, in journal order (for instance all
    /// the translations and edits of a text annotation).
    /// </summary>
    public class LiveJournalObjectMultiEntryWatcher<TOp> where TOp : OpLive
    {
        private readonly LiveJournalObject journalObject;

        internal LiveJournalObjectMultiEntryWatcher(LiveJournalObject journalObject)
        {
            this.journalObject = journalObject;
            journalObject.EntriesChanged += OnEntriesChanged;
            OnEntriesChanged(journalObject.Entries);
        }

        public NotifyList<OpInfo<TOp>> ActiveOps { get; } = new NotifyList<OpInfo<TOp>>();

        /// <summary>Stops following the journal; <see cref="ActiveOps"/> keeps its last state.</summary>
        public void Shutdown()
        {
            journalObject.EntriesChanged -= OnEntriesChanged;
        }

        private void OnEntriesChanged(IReadOnlyList<LiveJournalEntry> affected)
        {
            foreach (var entry in affected)
            {
                var info = entry.As<TOp>();
                if (info == null)
                    continue;
                var shown = journalObject.Contains(entry) && entry.Visible.Value;
                var index = ActiveOps.IndexOf(info);
                if (shown && index < 0)
                {
                    var at = ActiveOps.Count;
                    while (at > 0 && ActiveOps[at - 1].Entry.Seq > entry.Seq)
                        at--;
                    ActiveOps.Insert(at, info);
                }
                else if (!shown && index >= 0)
                {
                    ActiveOps.RemoveAt(index);
                }
            }
        }
    }
}
