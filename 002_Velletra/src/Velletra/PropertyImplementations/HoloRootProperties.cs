/*
 * Describes the hologram root as a part in its property container. After the base setup it defines
 * fixed type, part type and name strings, a parent link, optional metadata and a root context.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.Objects;
 
namespace Velletra.PropertyImplementations
{
    public class HoloRootProperties : HoloScriptableObjectProperties, IContextDefiningPropertyBoundComponent
    {
        public override void Setup(PropertySetManager container)
        {
            base.Setup(container);

			Reg(container.DefineStringProperty("type", "part", PropertyDefs.PropertyContext_Type_Meta));
			Reg(container.DefineStringProperty("parttype", "holoroot", PropertyDefs.PropertyContext_PartType_Meta));
			Reg(container.DefineLinkProperty("parent", new PropertyId("../importTransform"), PropertyDefs.Objects_Parent_Meta));
			Reg(container.DefineStringProperty("name", "holoroot", PropertyDefs.Objects_Name_Meta));

			// Metadata is defined only when a MetaDataComponent is present and holds at least one
			// entry. Its key/value pairs are turned into tuples for the JSON conversion.
			var cnt = GetComponent<MetaDataComponent>();

			if (cnt != null && cnt.MetaData != null &&
				cnt.MetaData.Count > 0)
			{

				Reg(container.DefineJsonProperty("metadata",
					JsonObjectHelpers.MetadataToJsonObject(
						cnt.MetaData.Select(m => Tuple.Create(m.Key, m.Value)).ToList()), PropertyDefs.Objects_Metadata_Meta));

			}
			// The root context is added last and is built from the container's absolute id.
			Reg(container.AddContext(new HoloRootPropertyContainerContext(container.AbsoluteId)));
        }
    }
}
