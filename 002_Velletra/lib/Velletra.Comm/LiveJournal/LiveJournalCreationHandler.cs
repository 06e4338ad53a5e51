using Velletra.Comm.Prop;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// The room's own journal object: the objects and 3D lines created at room level. The object and line
    /// controllers build the scene from its watchers.
    /// </summary>
    public class LiveJournalCreationHandler : LiveJournalObject
    {
        internal LiveJournalCreationHandler(LiveJournal journal) : base(journal, PropertyId.Root)
        {
        }
    }
}
