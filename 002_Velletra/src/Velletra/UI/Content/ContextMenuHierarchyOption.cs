/*
 * Represents one object in a hierarchy context menu. Setup stores the object's id and label, and
 * PickPart, which needs Setup to run first, finds the object again by that id and opens that
 * object's own context menu.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class ContextMenuHierarchyOption : MenuBindingsAttachment
    {
        PropertyId id;

        public void Setup(PropertyId obId)
        {
            id = obId;

            var objectTracker = Singletons.SessionObjectTracker();

            var ob = objectTracker.FindGameObjectWithId(obId);

            var name = ob.name;

            // Root objects get a bold prefix, so an object named Scene is shown as <b>[Root]</b>
            // Scene.
            if (HelperFunctions.IsRootId(obId))
            {
                name = "<b>[Root]</b> " + name;
            }

            strings["ObjectName"] = new Setting<string>(name);
        }

        public void PickPart(VelletraPointerEvent cpe)
        {
            var objectTracker = Singletons.SessionObjectTracker();
            var ob = objectTracker.FindGameObjectWithId(id);

            cpe.Context.Get<IContextMenuPlacer>()
                .PlaceContextMenu(ContextMenuHelpers.GetObjectContextMenu(cpe.Context, ob, true), false, true);
        }
    }
}
