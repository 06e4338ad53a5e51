/*
 * Mode that accepts every execute or right-mouse press but acts only on execute presses, which
 * close all popups through the context's popup placer; right-mouse presses are accepted and then
 * ignored here.
 */
using Velletra.UI.Content;
using UnityEngine;

public class UnderridingMenuCloseTouchMode : AMode
{

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            c.Get<IPopupPlacer>().CloseAllPopups();
        }
    }
}
