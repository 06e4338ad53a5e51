/*
 * Marker interfaces for selections, plus a singular selection kind that exposes a node id, a
 * selected id and a root id.
 */
using Velletra.Comm.Prop;

namespace Assets.Scripts.Misc
{
    public interface ISelection
    {

    }

    public interface ISpaceSelection : ISingularSelection
    {
        PropertyId PropertyNodeId { get; }
        PropertyId PropertySelectedId { get; }

        PropertyId ToObjectRootId();
    }

    public interface ISingularSelection : ISelection { }
}
