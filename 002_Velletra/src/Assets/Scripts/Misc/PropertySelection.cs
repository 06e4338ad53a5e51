/*
 * A selection of one property. The stored id is reported as the selected id, the node id is what
 * Pop returns for it, and the root id comes from ToRootId.
 */
using Velletra.Comm.Prop;
using UnityEngine;
using Velletra.Qonvert.Type;
using Assets.Scripts.Misc;
using Velletra.EngineConnector;

namespace Assets.Scripts.Misc
{
    public class PropertySelection : ISpaceSelection
    {
        PropertyId propertyId;

        public PropertySelection(PropertyId objectId)
        {
            propertyId = objectId;
        }

        public PropertyId PropertyNodeId => propertyId.Pop();
        public PropertyId PropertySelectedId => propertyId;

        public PropertyId ToObjectRootId() => propertyId.ToRootId();
    }
}
