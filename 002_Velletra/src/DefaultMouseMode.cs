/*
 * Handles desktop mouse input by forwarding pointing, button and drag events to a
 * CameraMovementInputReceiver. It adds two behaviours of its own: the G key pings the pointed
 * position and highlights the pointed object, and a released click that was not a drag attempts a
 * selection. Camera pointing is forwarded only while the session is in a room.
 */
using Velletra.EngineConnector;
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Base.Math;

public class DefaultMouseMode : AMode
{
    private readonly CameraMovementInputReceiver cameraInputHandler = new CameraMovementInputReceiver();
    private SelectionData focusedObjects;

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        focusedObjects = c.Get<ControllerDataContainer>().Get<SelectionData>();
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        if(Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
            cameraInputHandler.ReceivePointing(c, state);
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // G is claimed whether or not the camera receiver wants it.
        if (button.Button.IsKey(KeyCode.G))
            return true;
        return cameraInputHandler.ReceiveInteractionAllowed(c, button, state);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsKey(KeyCode.G))
        {
            // The ping is sent even when nothing is hit; only the highlight below needs a hit
            // object.
            SessionActions.SendPing(state.HitPos);

            if (state.ObjectRaycastedTo != null)
            {

                RootObjectIdentifier objIden = Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<RootObjectIdentifier>(state.ObjectRaycastedTo);

                // These early returns also skip forwarding G to the camera receiver at the end.
                if (objIden == null)
                    return;
                if (PropertyShortcuts.ObjectLocked(objIden).Value)
                    return;

                PropertyId objIdenPropId = Singletons.SessionObjectTracker().FindIdWithGameObject(state.ObjectRaycastedTo);
                
                if (objIdenPropId != null)
                {

                    bool CanAccessChildren = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:objectHierarchy", Singletons.SessionObjectTracker().FindIdWithGameObject(state.ObjectRaycastedTo));

                    // Without hierarchy access, the highlight goes to the root object instead of
                    // the hit part.
                    if (!CanAccessChildren)
                        objIdenPropId = objIdenPropId.ToRootId();
                    
                    // Red primary and green secondary colours at half alpha, rising over 0.5,
                    // holding for 4 and fading over 2.
                    SessionActions.SendObjectHighlight(objIdenPropId,
                            new PartHighlightDataLive() {PrimaryColor = new Color4F(1, 0, 0, 0.5f),
                                SecondaryColor = new Color4F(0, 1, 0, 0.5f), RiseTime = 0.5f, HoldTime = 4f,
                                FallTime = 2f, Speed = 0.2f}, 7f);
                }
            }
        }
        cameraInputHandler.ReceiveInteractionBegin(c, button, state);
    }
    
    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Only a click that was not dragged selects, and only while interactions are enabled;
        // drags still reach the camera receiver.
        if (button.StateData is ClickStateData && (!button.WasDragged && UserSettings.Instance.InteractionsEnabled.Value))
        {
            SelectingHelpers.AttemptSelection(button, state, c);
        }
        cameraInputHandler.ReceiveInteractionEnd(c, button, state);
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return cameraInputHandler.ReceiveChangeAllowed(c, button, state);
    }

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        cameraInputHandler.ReceiveChange(c, button, state);
    }

}
