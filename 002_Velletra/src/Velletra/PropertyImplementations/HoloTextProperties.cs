/*
 * Exposes a Unity UI Text component's text and color as properties, and writes later property
 * changes back to that component. It also marks the target container as a text part.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Objects;

namespace Velletra.PropertyImplementations
{
    public class HoloTextProperties : APropertyBoundComponent, IPropertyBoundComponentAlternatePath
    { 
        public string TextComponentId;
		public string ComponentId { get => TextComponentId; }
        public override void Setup(PropertySetManager contextcontainer)
        {

            // A blank or whitespace TextComponentId keeps the given container. Any other value
            // looks up the sibling container with that id, and every property below is defined
            // there.
            var container = string.IsNullOrWhiteSpace(TextComponentId) ? contextcontainer : contextcontainer.SearchForContainer(new PropertyId("../" + TextComponentId));
			
			Reg(container.DefineStringProperty("type", "part", PropertyDefs.PropertyContext_Type_Meta));
			Reg(container.DefineStringProperty("parttype", "text", PropertyDefs.PropertyContext_PartType_Meta));
			Reg(container.DefineStringProperty("name", gameObject.name, PropertyDefs.Objects_Name_Meta));
			// The parent link is built from the original container's id, so a part placed in a
			// sibling container still points back at it.
			Reg(container.DefineLinkProperty("parent", new PropertyId("../" + contextcontainer.Id), PropertyDefs.Objects_Parent_Meta));

			Reg(container.DefineStringProperty("text", GetComponent<UnityEngine.UI.Text>().text, PropertyDefs.Objects_Text_Meta));
			// The starting values are read from the component. Each binding then fetches the Text
			// component again on every change to apply the new value.
			Reg(container.GetStringProperty("text").Bind(s => GetComponent<UnityEngine.UI.Text>().text = s));


			Reg(container.DefineColorProperty("color", GetComponent<UnityEngine.UI.Text>().color.ToColor4F(), PropertyDefs.Objects_TextColor_Meta));
			Reg(container.GetColorProperty("color").Bind(s => GetComponent<UnityEngine.UI.Text>().color = s.ToColor()));
			Reg(container.AddContext(new HoloPartPropertyContainerContext(container.AbsoluteId, "text")));
        }
    }
}
