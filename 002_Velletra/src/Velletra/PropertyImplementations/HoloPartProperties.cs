/*
 * Gives a part that defines no context of its own a "transformpart" context and type strings. It
 * also gives every part a link to its parent's properties.
 */
using Velletra.EngineConnector.Objects;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using UnityEngine;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;

namespace Velletra.PropertyImplementations
{
    public class HoloPartProperties : APropertyBoundComponent
    {
        public override void Setup(PropertySetManager container)
        {
            // Components such as GeometryObjectProperties add their own context, so this default
            // is only used when none is present.
            if (GetComponent<IContextDefiningPropertyBoundComponent>() == null)
            {
                Reg(container.AddContext(new HoloPartPropertyContainerContext(container.AbsoluteId, "transformpart")));

                Reg(container.DefineStringProperty("type", "part", JournalInterop.PropertyDefs.PropertyContext_Type_Meta));
                Reg(container.DefineStringProperty("parttype", "transformpart", JournalInterop.PropertyDefs.PropertyContext_Type_Meta));
                Reg(container.DefineStringProperty("parttype", "transformpart", JournalInterop.PropertyDefs.PropertyContext_PartType_Meta));
            }

            // The parent link is relative ("../" plus the id) and falls back to "holoRoot" when
            // the parent has no PropertiesAccessor.
            var parent = gameObject.transform.parent.GetComponent<PropertiesAccessor>();
            var parentId = "holoRoot";
            if (parent != null)
            {
                parentId = parent.Properties.Id;
            }
            Reg(container.DefineLinkProperty("parent", new PropertyId("../" + parentId), JournalInterop.PropertyDefs.Objects_Parent_Meta));
        }
    }
}
