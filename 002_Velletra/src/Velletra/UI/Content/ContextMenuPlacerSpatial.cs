/*
 * Spatial context menu placer that hands menus to SpatialUi_ContextMenus, anchored on the
 * ModeInteractor's last pointing state read from the context given to Setup.
 */
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ContextMenuPlacerSpatial : MonoBehaviour, IContextMenuPlacer
    {
        private IContextAccessor context;
        /// <summary>
        /// Must run before PlaceContextMenu is called with a non-null menu, because that call
        /// dereferences the stored context.
        /// </summary>
        public void Setup(IContextAccessor c)
        {
            context = c;
        }
        public bool ContextMenuOpen => SpatialUi_ContextMenus.ContextMenus.ContextMenuOpen;

        public void PlaceContextMenu(GameObject contextMenu, bool transientMenu, bool openedThroughUi)
        {
            if (contextMenu == null)
                return;

            var hoverState = context.Get<ModeInteractor>().LastPointingState;
            SpatialUi_ContextMenus.ContextMenus.AddContextMenu(context, contextMenu, hoverState, openedThroughUi);
        }

        public void CloseContextMenu()
        {
            SpatialUi_ContextMenus.ContextMenus.TryCloseContextMenu();
        }
    }
}
