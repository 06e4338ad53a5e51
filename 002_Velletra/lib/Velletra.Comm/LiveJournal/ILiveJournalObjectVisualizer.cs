namespace Velletra.Comm.LiveJournal
{
    /// <summary>Shows what the operations of one journal object say (annotations on a board, a part highlight...).</summary>
    public interface ILiveJournalObjectVisualizer
    {
        void Setup(LiveJournalObject journalOb);

        void Shutdown();
    }
}
