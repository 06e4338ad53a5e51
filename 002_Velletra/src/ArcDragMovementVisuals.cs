/*
 * Keeps the local controller beam in step with a drag-along-surfaces strategy while the drag is
 * active, and bends the beam toward the dragged object. Setup works out a vertical beam
 * acceleration from the hand-to-object geometry, sets a circle cursor, and subscribes to the
 * strategy's BeamLength and BeamHitPos and to the teleport Polling flag. Shutdown reverses each of
 * these steps. While teleport polling is on, beam updates are held back; when polling turns off,
 * the strategy's latest values are copied back onto the beam. SetMovementStrat must run before
 * Setup, because Setup dereferences the strategy.
 */
using Velletra;
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.EngineConnector;

public class ArcDragMovementVisuals : IMovementStrategyVisuals
{
    private MoveDragAlongObjects strat;

    private IContextAccessor context;
    private Transform obToMove;

    public ArcDragMovementVisuals(IContextAccessor context, Transform obToMove = null)
    {
        this.context = context;
        this.obToMove = obToMove;
    }

    public void SetMovementStrat(IMovementStrategy strat)
    {
        // Only a MoveDragAlongObjects is usable here: for any other type the cast yields null, and
        // the subscriptions in Setup and Shutdown would dereference it.
        this.strat = strat as MoveDragAlongObjects;
    }

    public void Setup(TransformData obWorldPos)
    {
        var handHolder = context.Get<ControllerPointingParent>().transform;

        // GIVE ARC EFFECT

        var heightOffGroundForObject = HelperFunctions.GetHeightOffGround(obToMove);
        // Lowers the target point by the amount HelperFunctions.GetHeightOffGround reports for the
        // dragged transform.
        var objectPos = obWorldPos.Pos - new Vector3(0, heightOffGroundForObject, 0);

        var dist = HelperFunctions.FromTo(handHolder.position, objectPos).magnitude;


        // Offset from the straight-ahead beam tip at length dist to the target, divided by dist
        // squared; a target 1 unit below that tip at dist 2 gives delta.y = -0.25.
        var delta = (objectPos - handHolder.position - handHolder.forward * dist) / (dist * dist);
        // Only the vertical part is kept, so the beam bends up or down but never sideways.
        delta = new Vector3(0, delta.y, 0);
        // While teleport polling owns the beam the cursor is left alone; PollingOnChangedEvent
        // sets the circle once polling ends.
        if (!context.Get<TeleportHandler>().Polling.Value)
        {
            context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamCursor.Value = LocalBeamData.BeamCursorType.Circle;   
        }
        context.Get<TeleportHandler>().Polling.ChangedEvent += PollingOnChangedEvent;
        // Acceleration is only touched on VR, and Shutdown resets it to zero under the same check.
        if (context.IsVr())
        {
            context.Get<ControllerInputHandler>().BeamAcceleration2.Value = delta;
        }
        
        
        strat.BeamLength.ChangedEvent += BeamLengthOnChangedEvent;
        // Calling the handlers right after subscribing pushes the current values onto the beam at
        // once, without waiting for the first change.
        BeamLengthOnChangedEvent(strat.BeamLength.Value, strat.BeamLength.Value);
        strat.BeamHitPos.ChangedEvent += BeamHitPosOnChangedEvent;
        BeamHitPosOnChangedEvent(strat.BeamHitPos.Value, strat.BeamHitPos.Value);
    }

    public void Shutdown()
    {
        // Puts the dot cursor back unless teleport polling currently owns the beam.
        if(!context.Get<TeleportHandler>().Polling.Value)
        {
            context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamCursor.Value = LocalBeamData.BeamCursorType.Dot;
        }
        context.Get<TeleportHandler>().Polling.ChangedEvent -= PollingOnChangedEvent;
        if (context.IsVr())
        {
            context.Get<ControllerInputHandler>().BeamAcceleration2.Value = Vector3.zero;
        }
        strat.BeamLength.ChangedEvent -= BeamLengthOnChangedEvent;
        strat.BeamHitPos.ChangedEvent -= BeamHitPosOnChangedEvent;
    }

    private void PollingOnChangedEvent(bool newvalue, bool oldvalue)
    {
        if (!newvalue)
        {
            // When polling ends, the beam takes the strategy's latest length, hit point and circle
            // cursor; this is queued to the main thread rather than done inside the handler.
            Singletons.Scheduler().ExecInMainThread(() =>
            {
                context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamLength.Value = strat.BeamLength.Value;
                context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamHitPoint.Value = strat.BeamHitPos.Value;
                context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamCursor.Value = LocalBeamData.BeamCursorType.Circle;
            });
        }
    }

    private void BeamLengthOnChangedEvent(float newvalue, float oldvalue)
    {
        // Values that arrive during polling are dropped here and recovered by the polling-off
        // handler.
        if (!context.Get<TeleportHandler>().Polling.Value)
        {
            context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamLength.Value = newvalue;   
        }
    }

    private void BeamHitPosOnChangedEvent(Vector3 newvalue, Vector3 oldvalue)
    {
        if (!context.Get<TeleportHandler>().Polling.Value)
        {
            context.Get<ControllerDataContainer>().Get<LocalBeamData>().BeamHitPoint.Value = newvalue;
        }
    }
}
