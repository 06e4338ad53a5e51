/*
 * Marks its container as the import transform part. It defines fixed type, part type and name
 * strings and a parent link to the container one level up, then adds an import transform context
 * after those properties.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector.Objects;
 
namespace Velletra.PropertyImplementations
{
    public class ImportTransformProperties : APropertyBoundComponent, IContextDefiningPropertyBoundComponent
    {
        public override void Setup(PropertySetManager container)
        {
			Reg(container.DefineStringProperty("type", "part", PropertyDefs.PropertyContext_Type_Meta));
			Reg(container.DefineStringProperty("parttype", "importtransform", PropertyDefs.PropertyContext_PartType_Meta));
			Reg(container.DefineLinkProperty("parent", new PropertyId(".."), PropertyDefs.Objects_Parent_Meta));
			Reg(container.DefineStringProperty("name", "importtransform", PropertyDefs.Objects_Name_Meta));
			Reg(container.AddContext(new ImportTransformPropertyContainerContext(container.AbsoluteId)));
       }
    }
}
