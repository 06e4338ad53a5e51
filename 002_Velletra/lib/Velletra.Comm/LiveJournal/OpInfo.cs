using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// A journal entry seen as an operation of type <typeparamref name="TOp"/>: the operation, its id, its
    /// time and author, and whether it is in effect.
    /// </summary>
    public sealed class OpInfo<TOp> where TOp : OpLive
    {
        internal OpInfo(LiveJournalEntry entry)
        {
            Entry = entry;
            Op = (TOp)entry.Op;
        }

        public LiveJournalEntry Entry { get; }

        public TOp Op { get; }

        /// <summary>The entry's id (the server's id of the operation).</summary>
        public string Id => Entry.Id;

        public LiveTime Time => Entry.Time;

        public bool IsTransient => Entry.IsTransient;

        /// <summary>The connection that posted the operation.</summary>
        public string ConnId => Entry.ConnId;

        /// <summary>False while the operation is undone or removed.</summary>
        public IReadonlySetting<bool> Visible => Entry.Visible;

        public OperationIdLive GetOpId()
        {
            return new OperationIdLive(Entry.Id);
        }

        public override string ToString()
        {
            return Entry.ToString();
        }
    }
}
