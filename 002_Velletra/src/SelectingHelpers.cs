/*
 * Turns a finished click into a selection change or a context menu. Primary clicks select the
 * tracked object under the pointer, and secondary clicks open a context menu for it. Both first
 * follow any SelectionRedirectionData on the hit object.
 */
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;

public static class SelectingHelpers
{
    public static void AttemptSelection(ButtonState button, PointingState state, IContextAccessor c)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            // Clicks on anything under a GizmoHandler return without changing the selection.
            if (state.ObjectRaycastedTo?.GetComponentInAllParents<GizmoHandler>() != null)
            {
                return;
            }
            GameObject hitObj = state.ObjectRaycastedTo;
            SelectionRedirectionData selectReDat = state.ObjectRaycastedTo?.GetComponent<SelectionRedirectionData>();
            if (selectReDat != null)
            {
                // Alt chooses the transform target and otherwise the material target; a missing
                // target keeps the hit object.
                if(state.AltDown)
                    hitObj = selectReDat.transformSelection ?? hitObj;
                else
                    hitObj = selectReDat.materialSelection ?? hitObj;
            }
            Velletra.Comm.Prop.PropertyId objectId = Singletons.SessionObjectTracker().FindIdWithGameObject(hitObj);
            // objectId is null when the hit is not tracked, and is then passed to the selection
            // calls as it is.
            if (objectId != null)
            {
                bool CanAccessChildren = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:objectHierarchy", objectId);
                
                // The root is used in root-selecting mode unless Ctrl is held, and in every case
                // when hierarchy access is denied.
                if ((c.ControllerDataContainer().Get<SelectionModeState>().SelectingRootObjects.Value && !state.CtrlDown) || !CanAccessChildren)
                    objectId = objectId.ToRootId();
            }
                
            // Shift toggles this object in the selection; a plain click selects it instead.
            if (state.ShiftDown)
            {
                c.Get<ControllerDataContainer>().Get<SelectionData>().ToggleSelectionOfObject(objectId);
            }
            else
            {
                c.Get<ControllerDataContainer>().Get<SelectionData>().SelectObject(objectId);
            }
        }
        else if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute))
        {
            // Unlike the primary branch, this one has no gizmo check or id lookup.
            GameObject hitObj = state.ObjectRaycastedTo;
            SelectionRedirectionData selectReDat = state.ObjectRaycastedTo?.GetComponent<SelectionRedirectionData>();
            if (selectReDat != null)
            {
                if(state.AltDown)
                    hitObj = selectReDat.transformSelection ?? hitObj;
                else
                    hitObj = selectReDat.materialSelection ?? hitObj;
            }
            // The context menu is built from the redirected hitObj.
            c.Get<IContextMenuPlacer>().PlaceContextMenu(ContextMenuHelpers.GetObjectContextMenu(c, hitObj));
        }
    }

}
