using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>How live operations reach the server: the room's live connection.</summary>
    public interface ILiveOpsConnection
    {
        /// <summary>Null while operations can be sent; otherwise why not (not connected, mismatched version...).</summary>
        string CannotSendReason { get; }

        /// <summary>Posts an operation to the journal; <paramref name="consumedId"/> names the preview it replaces.</summary>
        void SendJournalEntry(Operation op, string consumedId);

        /// <summary>Hands a transient event on to the room; <paramref name="echoToSender"/> also sends it back here.</summary>
        void SendTransientEvent(TransientEvent ev, bool store, bool echoToSender);
    }
}
