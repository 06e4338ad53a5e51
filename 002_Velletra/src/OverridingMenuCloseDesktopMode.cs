/*
 * Handles Execute presses on desktop. Pressing Execute closes all popups unless the current mode
 * is EyeDropperMode. Releasing Execute without a drag drops the held object when the current mode
 * is HoldingObjectMode. Right mouse is accepted but has no effect here.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class OverridingMenuCloseDesktopMode : AMode
{
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            //Don't close context menu if we're picking a color
            if (c.Get<ModeController>().CurrentMode is EyeDropperMode)
                return;

            c.Get<Velletra.UI.Content.IPopupPlacer>().CloseAllPopups();
        }
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        // An Execute release that was not a drag counts as a click that sets the held object down.
        if (c.Get<ModeController>().CurrentMode is HoldingObjectMode holdMode &&
            button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && !button.WasDragged)
        {
            holdMode.TryDropHeldObject();
        }
    }
}
