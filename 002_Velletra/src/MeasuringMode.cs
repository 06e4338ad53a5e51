/*
 * Places measurement points on raycast hits and passes them to the shared MeasuringDataHandler. A
 * click adds a single point. A drag begins a segment, or continues a path when path mode is on,
 * and the last point then follows the pointer. VR detects a drag by distance from the press point
 * in ReceivePointing, while desktop starts dragging on the first change event. Escape clears every
 * point.
 */
using Velletra.EngineConnector;
using static Velletra.UI.Content.ScreenUi_Dialogs;
using UnityEngine;

public class MeasuringMode : AMode
{
    private MeasuringDataHandler dataHandler;
    private bool isDown;
    private Vector3 downPos = Vector3.zero;
    /// <summary>
    /// Distance in world units that the hit point must move from the press position before a VR
    /// press counts as a drag.
    /// </summary>
    private const float dragDistCutoff = 0.25f;
    private bool isDragging;

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);

        dataHandler = c.Get<DisplaySpaceDataContainer>().Get<MeasuringDataHandler>();
        // Selection is switched to root objects while measuring.
        ContextHelpers.ControllerDataContainer(c).Get<SelectionModeState>().SelectingRootObjects.Value = true;

        dataHandler.AlertMeasuringModeChange(true);
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        if (c.IsDesktop())
        {
            // On desktop, the measuring dialog is closed when the mode ends.
            Dialogs.CloseDialogById("Measuring");
        }

        dataHandler.AlertMeasuringModeChange(false);
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        if (state.ObjectRaycastedTo != null)
        {
            // The handler's active point follows every hit, even with no button held.
            dataHandler.SetActivePoint(state.HitPos);

            //Handle vr pathing 
            if (c.IsVr() && isDown && !isDragging)
            {
                // For example, a press at (0,0,0) becomes a drag once the hit reaches a distance
                // of 0.25 or more, such as (0.25,0,0).
                if (downPos.FromTo(state.HitPos).magnitude >= dragDistCutoff)
                {
                    // Outside path mode, the old points are cleared and a first point is
                    // finalized, so the second point below starts a new segment instead of
                    // extending the old one.
                    if (!dataHandler.Path.Value)
                    {
                        dataHandler.ClearPoints();
                        FinalizeHitPoint(state);
                    }

                    FinalizeHitPoint(state);
                    isDragging = true;
                }
            }

            // While dragging, the last finalized point tracks the current hit.
            if (isDragging)
            {
                dataHandler.TryUpdateLastPoint(state.HitPos);
            }
        }
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // An Execute press is accepted only without Alt and only on a hit object. Escape is
        // accepted at any time.
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && !state.AltDown && state.ObjectRaycastedTo != null || button.Button.IsKey(KeyCode.Escape);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        //On button down mark where the current hit point is
        if (!button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
            return;

        isDown = true;
        downPos = state.HitPos;
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Escape clears the points and returns before the press state is reset.
        if (button.Button.IsKey(KeyCode.Escape))
        {
            dataHandler.ClearPoints();
            return;
        }
        else
        {
            if (state.ObjectRaycastedTo != null)
            {
                // A release without a drag adds one point, while after a drag the last point is
                // already placed and updated.
                if (!isDragging)
                {
                    FinalizeHitPoint(state);
                }
            }
        }

        isDown = false;
        isDragging = false;
    }

    private void FinalizeHitPoint(PointingState state)
    {
        var t = state.ObjectRaycastedTo.transform;
        // The point is anchored to the hit transform only under a HoloRootIdentifier ancestor.
        // Otherwise it is finalized with a null transform.
        if (t.gameObject.GetComponentInAllParents<HoloRootIdentifier>() == null) 
            t = null;

        dataHandler.FinalizePoint(state.HitPos, t);
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && !state.AltDown && state.ObjectRaycastedTo != null;
    }

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        //2d stuff - click and drag
        if (!c.IsVr() && isDown && !isDragging)
        {
            // On desktop there is no distance threshold: the first change event while pressed
            // starts the drag, using the same clear-then-finalize steps as VR.
            if (!dataHandler.Path.Value)
            {
                dataHandler.ClearPoints();
                FinalizeHitPoint(state);
            }

            FinalizeHitPoint(state);
            isDragging = true;
        }
    }
}
