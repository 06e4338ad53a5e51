/*
 * Manages spatial context menus of two kinds: persistent ones opened and closed through the shared
 * menu manager, and transient popups parented to this class's own world-space canvas at a pointer
 * hit. A transient menu closes on a press outside it, or on a release over one of its dropdown
 * buttons, but only when the press also began inside it. pointerDownOnCtx carries that press
 * result from TryCloseTransientContextMenu to HandleUiInteractionEnd, which must run afterwards.
 */
using Velletra.EngineConnector;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;
using MenuBindings;

namespace Velletra.UI.Content
{
    public class SpatialUi_ContextMenus
    {
        public static SpatialUi_ContextMenus ContextMenus;

        GameObject currentContextMenu;
        GameObject currentTransientMenu;

        readonly Canvas canvas;

        public bool ContextMenuOpen => currentContextMenu != null;

        /// <summary>
        /// True only when the last press landed inside the transient menu; reset after every
        /// release.
        /// </summary>
        bool pointerDownOnCtx;

        public SpatialUi_ContextMenus()
        {
            ContextMenus = this;

            canvas = VelletraCanvasHelper.CreateSpatialCanvas("Spatial Contexts Canvas", VelletraCanvasHelper.MenuLevel.ContextMenu, 0.001f);
        }

        /// <summary>
        /// The pointing state is used only for transient menus; the persistent path closes the
        /// current menu and all other menus before the manager opens the new one.
        /// </summary>
        public void AddContextMenu(IContextAccessor ctx, GameObject contextMenu, PointingState ps, bool isTransient)
        {
            if (isTransient)
                OpenTransientContextMenu(contextMenu, ps);
            else
            {
                TryCloseContextMenu();

                currentContextMenu = contextMenu;

                SpatialUi_Base.CloseAllMenus();

                SpatialUi_Base.MenuManager.OpenContextMenu(ctx, contextMenu, null);
            }
        }

        public void TryCloseTransientContextMenu(IContextAccessor c, ButtonState button, PointingState state)
        {
            if (currentTransientMenu == null)
                return;

            // Recorded before any destruction so the later release check knows whether this press
            // began inside the menu.
            pointerDownOnCtx = state.ObjectRaycastedTo.IsDeepChildOf(currentTransientMenu);

            if (state.ObjectRaycastedTo == null || !state.ObjectRaycastedTo.IsDeepChildOf(currentTransientMenu))
            {
                Object.Destroy(currentTransientMenu);
                currentTransientMenu = null;
            }
        }

        public void HandleUiInteractionEnd(PointingState ps)
        {
            if (currentTransientMenu == null)
                return;
            
            var clickingDropdownItem = false;
            var objInTheCtxMenu = false;
            
            if (!ps.ObjectRaycastedTo.NullOrDestroyed())
            {
                var go = ps.ObjectRaycastedTo;
                clickingDropdownItem = go.GetComponentInParent<TrackedDropdownButton>() != null;
                objInTheCtxMenu = go.gameObject.IsDeepChildOf(currentTransientMenu);
            }

            // All three must hold: a press that began inside and was dragged onto a dropdown item
            // closes the menu, but one that began outside does not.
            if (objInTheCtxMenu && clickingDropdownItem && pointerDownOnCtx)
            {
                Object.Destroy(currentTransientMenu);
                currentTransientMenu = null;
            }

            pointerDownOnCtx = false;
        }

        /// <summary>
        /// Returns whether a menu was there to close. The field is not cleared here;
        /// ContextMenuOpen turns false once the GameObject is destroyed, because Unity's == treats
        /// destroyed objects as null.
        /// </summary>
        public bool TryCloseContextMenu()
        {
            if (currentContextMenu == null)
                return false;

            SpatialUi_Base.MenuManager.CloseContextMenu(currentContextMenu);

            return true;
        }

        void OpenTransientContextMenu(GameObject transientMenu, PointingState ps)
        {
            // Only one transient menu exists at a time; the previous one is destroyed first.
            if (currentTransientMenu != null)
                Object.Destroy(currentTransientMenu);

            currentTransientMenu = transientMenu;

            HelperFunctions.SetParentAndDefaults(transientMenu.transform, canvas.transform);

            // make it so popups are visible to only my customizer cameras, so they arent rendered by spectator camera

            canvas.transform.SetLayerRecursively(Layers.NotInSpectator);
            
            canvas.transform.position = ps.HitPos;
            
            // Looking at HitPos - HitNormal points the canvas's forward into the surface, against
            // the normal.
            canvas.transform.LookAt(ps.HitPos - ps.HitNormal);
            // Reads forward after the LookAt. If the menu keeps the canvas rotation, its forward
            // is -HitNormal, so the canvas moves 0.05 out along the normal: a floor hit at (0,1,0)
            // with normal (0,1,0) ends at (0,1.05,0).
            canvas.transform.position -= transientMenu.transform.forward * 0.05f;
        }
    }
}
