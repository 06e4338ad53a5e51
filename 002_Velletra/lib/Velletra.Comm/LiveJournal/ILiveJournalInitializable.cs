using Velletra.Comm.Prop;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>A part of a loaded object that sets itself up once the object's id in the journal is known.</summary>
    public interface ILiveJournalInitializable
    {
        void Initialize(PropertyId rootId);
    }
}
