/*
 * Feeds a board's top bar with the board's width and display name, and handles the bar's delete
 * and context-menu actions. Setup must run first, since both actions use the id it stores.
 */
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI.Content.Boards
{
    public class BoardTopBarBindings : MenuBindingsAttachment
    {
        private PropertyId obId;
        
        public void Setup(PropertyId id)
        {
            obId = id;

            var boardWidth = MenuBindingHelpers.GetBoardWidth(id);
            
            floats["BoardWidth"] = boardWidth.Translating(w => w);
            
            // Only the first line of a multi-line name is shown, so a name "Plan" followed by a
            // line break and "Draft" shows as "Plan"; a null name becomes an empty string.
            strings["BoardName"] = HelperFunctions.GetDynamicObjectName(id).Translating(n => n?.Split('\n')?.FirstOrDefault() ?? "");
        }

        public void DeleteBoard(VelletraPointerEvent cpe)
        {
            ObjectActions.RequestDelete(cpe.Context, obId);
        }

        public void OpenContextMenu(VelletraPointerEvent cpe)
        {
            // The menu is built from the game object the tracker finds for the stored id at click
            // time, not at Setup time.
            cpe.Context.Get<IContextMenuPlacer>().PlaceContextMenu(
                ContextMenuHelpers.GetObjectContextMenu(cpe.Context, Singletons.SessionObjectTracker().FindGameObjectWithId(obId), true), false, false);
        }
    }
}
