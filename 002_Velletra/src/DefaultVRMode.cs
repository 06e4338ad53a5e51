/*
 * Maps VR controller buttons to selection, menu and ping actions. On press, the trigger clears the
 * selection, and grip shows gripped hands and toggles the spatial menu. The app menu closes any
 * context menu, opens the main menu, then either places the pointed object's context menu or
 * resets the menu position. Snap down sends a ping while in a room. On release, an
 * Execute-category button over a local AR plane calibrates to it, and grip release un-grips the
 * hands.
 */
using Velletra.Base;
using Velletra.UI.Content;
using static Velletra.UI.Content.SpatialUi_Base;
using static Velletra.UI.Content.SpatialUi_ContextMenus;
using UnityEngine;
using Velletra.EngineConnector;
/// <summary>
/// Default VR mode is the base mode for handling 3D input events from VR controllers
/// If the ReceiveInteractionAllowed returns false then nothing will be passed through the system
/// </summary>
public class DefaultVRMode : AMode
{
    GameObject openMenuFocusOb;

    #region Inputs
    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
    }

    /// <summary>
    /// Accepts every interaction, so all begins and ends reach this mode.
    /// </summary>
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return true;
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Selecting null clears the current selection.
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.Trigger))
        {
            ContextHelpers.ControllerDataContainer(c).Get<SelectionData>().SelectObject(null);
        }

        #region Menu Behavior

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.Grip))
        {
            Singletons.CameraRigTransform().GetComponentInChildren<LocalHandsRenderer>().SetGripped(true);

            //MENU MANAGER!!!
            Velletra.UI.Content.SpatialUi_Base.MenuManager.ToggleMenuState();
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.AppMenu))
        {
            //close any open context menu first
            bool closedContextMenu = Velletra.UI.Content.SpatialUi_ContextMenus.ContextMenus.TryCloseContextMenu();

            // The main menu is opened only if it is currently closed.
            if (!Velletra.UI.Content.SpatialUi_Base.SpatialMenuOpen.Value)
                Velletra.UI.Content.SpatialUi_Base.MenuManager.SetMenuState(true);

            // The menu position is reset only when no context menu was just closed, so a press
            // that only dismisses a context menu leaves the main menu where it is.
            GameObject obOpen = ContextMenuHelpers.GetObjectContextMenu(c, state.ObjectRaycastedTo, false);
            if (obOpen != null)
            {
                //open a new context menu for the object
                c.Get<IContextMenuPlacer>().PlaceContextMenu(obOpen, false, false);
            }
            else if (!closedContextMenu)
            {
                Velletra.UI.Content.SpatialUi_Base.MenuManager.ResetMenuPosition();
            }
        }

        #endregion

        #region Widget behavior
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.SnapDown))
        {
            if (!Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
            {
                // Outside a room no ping is sent; the ping is placed 0.1 units along the pointer
                // ray from its origin.
                return;
            }
            SessionActions.SendPing(state.PointerRay.origin + (state.PointerRay.direction * 0.1f));
        }
        #endregion
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        ObjectTypeIdentifier objType = null;

        if (!state.ObjectRaycastedTo.NullOrDestroyed())
            objType = state.ObjectRaycastedTo.GetComponentInChildren<ObjectTypeIdentifier>() ?? state.ObjectRaycastedTo.GetComponentInAllParents<ObjectTypeIdentifier>();

        // Unlike touch mode, calibrating to an AR plane here requires an Execute-category button.
        if (objType != null && objType.ObjectType.Value == ObjectTypeIdentifier.MenuType.localArPlane && button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.Value = ARDataContainer.FloorCalibrationState.NotCalibrating;

            DeviceBasedInterfaceProvider.ArPlanesManager.CalibrateToPlane(state.ObjectRaycastedTo.GetComponentInChildren<ArPlaneHandler>());
        }


        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.Grip))
        {
            // Undoes the gripped state set when grip was pressed.
            Singletons.CameraRigTransform().GetComponentInChildren<LocalHandsRenderer>().SetGripped(false);
        }
    }

    #endregion
}
