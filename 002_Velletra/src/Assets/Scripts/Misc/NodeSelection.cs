/*
 * A selection of a whole property node. The stored id is the node id and the source of the root
 * id, and no selected property is reported.
 */
using Velletra.Comm.Prop;
using UnityEngine;
using Velletra.Qonvert.Type;
using Velletra.EngineConnector;

namespace Assets.Scripts.Misc
{
    public class NodeSelection : ISpaceSelection
    {
        PropertyId propertyId;

        public NodeSelection(PropertyId propertyId)
        {
            this.propertyId = propertyId;
        }

        public PropertyId PropertyNodeId => propertyId;
        public PropertyId PropertySelectedId => null;

        public PropertyId ToObjectRootId() => propertyId.ToRootId();
    }
}
