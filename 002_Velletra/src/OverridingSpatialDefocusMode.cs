/*
 * Handles Execute and secondary Execute presses in spatial UI. Each press first tries to close a
 * transient context menu. It then clears the focused TMP input field unless the pointer hit is
 * related to the focused input. Related means inside it, under a SpatialKeyboardBindings, next to
 * one among its siblings, or the focused input itself holding one. An Execute release without a
 * drag drops the held object when the current mode is HoldingObjectMode.
 */
using Velletra.EngineConnector;
using Velletra.UI.Content;
using static Velletra.UI.Content.SpatialUi_ContextMenus;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class OverridingSpatialDefocusMode : AMode
{
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) ||
           button.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Runs on every accepted press, before the focus checks and even when nothing is focused.
        ContextMenus.TryCloseTransientContextMenu(c, button, state);

        //Deselect input fields only if they failed to highlite something else
        var currInput = EventSystem.current.currentSelectedGameObject;
        if (currInput.NullOrDestroyed())
            return;

        bool inputHasFocus = currInput.GetComponent<TMP_InputField>() != null;
        bool newSelectableHasFocus = state.ObjectRaycastedTo?.IsDeepChildOf(currInput) ?? false;
        // A Unity object converts to false when it is null or destroyed, so no keyboard bindings
        // or no hit gives false.
        bool newInputReclaimsFocus = state.ObjectRaycastedTo?.GetComponentInAllParents<SpatialKeyboardBindings>();
        // Checks the hit's parent and all its children, including inactive ones, which covers
        // keyboards that are siblings of the hit.
        bool newInputOwnsFocus = state.ObjectRaycastedTo?.transform?.parent?.GetComponentInChildren<SpatialKeyboardBindings>(true);
        // Keeps focus whenever the focused input itself contains keyboard bindings, including
        // inactive ones.
        bool newInputReceivesFocus = currInput?.GetComponentInChildren<SpatialKeyboardBindings>(true);

        // Focus is cleared only when none of the keyboard-related checks keeps it.
        if (inputHasFocus && !newSelectableHasFocus && !newInputReclaimsFocus && !newInputOwnsFocus && !newInputReceivesFocus)
            EventSystem.current.SetSelectedGameObject(null);
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        // An Execute release that was not a drag sets the held object down.
        if (c.Get<ModeController>().CurrentMode is HoldingObjectMode holdMode &&
            button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && !button.WasDragged)
        {
            holdMode.TryDropHeldObject();
        }
    }
}
