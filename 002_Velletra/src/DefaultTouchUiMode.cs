using UnityEngine;

/// <summary>
/// Default Touch UI mode is the default mode for raycasting 2D X Y input events on UI objects. Most UI takes place here
/// If the ReceiveInteractionAllowed returns false then nothing will be passed through the system
/// </summary>
public class DefaultTouchUiMode : AMode
{
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // UI input is taken only when the raycast hit something. Otherwise the event passes on to
        // other modes.
        return state.ObjectRaycastedTo != null;
    }
}
