/*
 * Removes focus from a text input on screen when an Execute, secondary Execute or Escape press
 * happens elsewhere. Focus is kept when the click lands inside the focused object, or on a
 * VelletraButton whose TakesFocus is false.
 */
using Velletra.EngineConnector;
using Velletra.UI;
using Velletra.UI.Content;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class OverridingScreenDefocusMode : AMode
{
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) ||
            button.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute) ||
            button.Button.IsKey(KeyCode.Escape);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        //Deselect input fields only if they failed to highlight something else
        var currInput = EventSystem.current.currentSelectedGameObject;
        // Does nothing when nothing is selected.
        if (currInput.NullOrDestroyed())
            return;

        bool inputHasFocus = EventSystem.current.currentSelectedGameObject.GetComponent<TMP_InputField>() != null;
        // A hit inside the selected object's hierarchy keeps focus where it is.
        bool newSelectableHasFocus = state.ObjectRaycastedTo?.IsDeepChildOf(currInput) ?? false;
        // True only when the hit is under a VelletraButton with TakesFocus false. No hit or no
        // button gives false.
        bool newButtonReclaimsFocus = !(state.ObjectRaycastedTo?.GetComponentInAllParents<VelletraButton>()?.TakesFocus ?? true);

        // Selection is cleared only when a TMP input field is focused and neither exception
        // applies.
        if (inputHasFocus && !newSelectableHasFocus && !newButtonReclaimsFocus)
            EventSystem.current.SetSelectedGameObject(null);
    }
}
