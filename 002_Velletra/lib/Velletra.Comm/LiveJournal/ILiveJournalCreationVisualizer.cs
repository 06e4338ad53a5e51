namespace Velletra.Comm.LiveJournal
{
    /// <summary>Builds what is created at room level (objects, 3D lines) from the room's journal object.</summary>
    public interface ILiveJournalCreationVisualizer
    {
    }
}
