/*
 * Runs one tag placement inside the session, with a live image operation whose placeholder is an
 * indeterminate progress entry and whose content is the result of the splattable's import.
 * SetupMode creates the operation and starts ExecuteModeAsync without awaiting it. While the
 * import runs, progress changes and pointer moves re-post the operation as transient, and scroll
 * input rescales it. A null liveOp means the operation is finished, cancelled or handed off. The
 * liveTask flag decides whether the interaction end or ExecuteModeAsync completes the operation.
 * The interaction end then moves to the next queued splat or back to the explicit mode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;

/// <summary>
/// Places content with the Op modified so that the intended asset is a tag/annotation
/// </summary>
public class SplatTagMode : AMode
{
    /// <summary>
    /// The same op object stays in use for the whole mode. Its Image, ContextualId, Point, Normal
    /// and Height are changed in place and re-posted, even when PlaceOnPointingState gives it a new
    /// handler.
    /// </summary>
    private Velletra.Comm.Comm.LocalTypes.OpImage3dLive op;
    /// <summary>
    /// Null once the operation has completed, been cancelled or been handed off. Every method that
    /// posts checks for null first, so nothing is sent after the end.
    /// </summary>
    private Velletra.Comm.LiveJournal.LiveOpHandler<Velletra.Comm.Comm.LocalTypes.OpImage3dLive> liveOp;

    private ISplatterVisualizer visualizer;

    private PointingState lastMousePlacementState;

    private SessionRayIntersectionSessionObject initialPlacement;
    private ISplattableObject splattable;
    /// <summary>
    /// True from SetupMode until ExecuteModeAsync has finished, whether it succeeded or failed.
    /// While it is true, ReceiveInteractionEnd leaves completing the operation to ExecuteModeAsync.
    /// </summary>
    private bool liveTask;

    /// <summary>
    /// This list is shared with the SplatterMode instances that come next. EndModeOrNextSplat
    /// removes items from it in place and does not copy it.
    /// </summary>
    private List<global::ISplattable> subsequentSplats;
    private int totalSplatCount;

    public SplatTagMode(ISplattableObject splattable, SessionRayIntersection direct, PointingState state, List<global::ISplattable> subsequentSplats, int totalSplatCount)
    {
        this.subsequentSplats = subsequentSplats;
        this.totalSplatCount = totalSplatCount;
        this.splattable = splattable;
        lastMousePlacementState = state;
        initialPlacement = direct as SessionRayIntersectionSessionObject;
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        visualizer = c.Get<ISplatterVisualizer>();
        visualizer.Display(c, splattable.ProcessData, splattable.ObjectProcessData);

        // Tags are stored under a fresh unique id in the annotation container. Each tag therefore
        // gets its own property path.
        var containerStuff = JournalInterop.PropertyDefs.AnnotationContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId());

        //All picture/image tags are kept in the annotation container of the property tree
        var op = new OpImage3dLive(initialPlacement.objectId, containerStuff, new ContentTypeProgress(new ProgressObject()
        {
            Mode = ProgressObject.ProgressMode.Indeterminate,
            Progress = 0f,
        }), .3f);

        // The handler is subscribed before the import starts, so a cancellation that arrives
        // during DoSplatAsync reaches StateOnChangedEvent.
        liveOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
        liveOp.State.ChangedEvent += StateOnChangedEvent;
        this.op = op;
        liveTask = true;
        // This call is not awaited, so SetupMode returns while the import is still running. The
        // outcome is reported only through liveOp and the mode controller.
        ExecuteModeAsync(c);
    }

    /// <summary>
    /// On Completed or Cancelled the handler unsubscribes and clears liveOp, which stops all later
    /// posts. Only Cancelled also aborts the splattable's import.
    /// </summary>
    private void StateOnChangedEvent(LiveOpHandler.OperationState newvalue, LiveOpHandler.OperationState oldvalue)
    {
        if (newvalue == LiveOpHandler.OperationState.Cancelled || newvalue == LiveOpHandler.OperationState.Completed)
        {
            liveOp.State.ChangedEvent -= StateOnChangedEvent;
            liveOp = null;
        }

        if (newvalue == LiveOpHandler.OperationState.Cancelled)
        {
            splattable.Cancel();
        }
    }

    /// <summary>
    /// Awaits the import and decides who completes the operation. If the mode is still current, the
    /// op is posted as transient and the interaction end completes it later. If the user has
    /// already left, it is completed here. Any failure cancels the op and leaves the mode.
    /// </summary>
    private async Task ExecuteModeAsync(IContextAccessor c)
    {
        c.Get<ISplatterVisualizer>().Shutdown();
        // The visualizer is restarted without object data, so only the process data is shown while
        // the import runs.
        c.Get<ISplatterVisualizer>().Display(c, splattable.ProcessData, null);
        ContentTypeLive resObj;
        try
        {
            // The subscription is removed in the finally block, so progress events stop reaching
            // this mode on success, failure and cancellation alike.
            splattable.ProcessData.Progress.ChangedEvent += ProgressOnChangedEvent;
            resObj = await splattable.DoSplatAsync();

            if (liveOp != null)
            {
                op.Image = resObj;
                // This check matters when the click ended while liveTask was still true.
                // ReceiveInteractionEnd skipped completion and switched mode, so the op is
                // completed here.
                if (c.Get<ModeController>().CurrentMode != this)
                {
                    liveOp.PostAndComplete();
                    liveOp = null;
                }
                else
                {
                    liveOp.PostAsTransient();
                }
            }
        }
        catch (Exception e)
        {
            liveOp?.Cancel();
            liveOp = null;
            // A cancellation goes through the same cleanup as any other failure, but it is not
            // logged as an error.
            if (!(e is OperationCanceledException))
            {
                DebugOutput.Error($"Failure while initializing new object:\n{e}");
            }

            if (c.Get<ModeController>().CurrentMode == this)
            {
                c.Get<ModeController>().ReturnToExplicitMode();
            }
        }
        finally
        {
            splattable.ProcessData.Progress.ChangedEvent -= ProgressOnChangedEvent;
        }

        // This line is reached after both success and a caught failure. Only from this point can
        // ReceiveInteractionEnd complete the operation itself.
        liveTask = false;
    }

    private void ProgressOnChangedEvent(ProgressObject newvalue, ProgressObject oldvalue)
    {
        if (liveOp == null) return;
        // Progress is forwarded only while the image is still the progress placeholder. Once the
        // import result replaces it, the update is dropped unless that result is itself a progress
        // type.
        var currProgress = op.Image as ContentTypeProgress;
        if (currProgress != null)
        {
            currProgress.Progress = newvalue;
            liveOp.PostAsTransient();
        }
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        if (liveOp != null)
        {
            liveOp.State.ChangedEvent -= StateOnChangedEvent;
        }

        visualizer?.Shutdown();
        visualizer = null;
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        if (liveOp == null) return;
        // The last pointing state is kept, and each pointer move re-posts the operation at the new
        // hit.
        lastMousePlacementState = state;
        PlaceOnPointingState(lastMousePlacementState);
        liveOp.PostAsTransient();
    }

    public static bool SplatAllowed(SessionRayIntersection intersection)
    {
        // Only hits on session objects can take a tag, and drawing surfaces are excluded. The hit
        // object must also pass the add-comment content policy and must not be locked.
        if (!(intersection is SessionRayIntersectionSessionObject) ||
            intersection is SessionRayIntersectionDrawingSurface)
        {
            return false;
        }

        var hitObject = intersection.raycastResult?.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()
            ?.gameObject;

        if (hitObject != null
            && !RoleAndPermissionHelpers.QuickEvaluateContentPolicy(
                "space:addComment", Singletons.SessionObjectTracker()
                    .FindIdWithGameObject(hitObject)))
        {
            return false;
        }

        return !intersection.raycastResult.ObjectRaycastedTo
            .GetComponentInAllParents<RootObjectIdentifier>().IsLocked.Value;
    }

    private void PlaceOnPointingState(PointingState state)
    {
        if (liveOp == null) return;

        // Hits that are not on a session object leave the tag where it was.
        var hit = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo,
            state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay) as
            SessionRayIntersectionSessionObject;

        if (hit == null) return;
        // Moving onto another object cancels the old handler and builds a new one for the same op
        // data. The event is unsubscribed first, so this cancel is not treated as a cancelled
        // splat, which would clear liveOp and cancel the splattable.
        if (op.ContextualId != hit.objectId)
        {
            liveOp.State.ChangedEvent -= StateOnChangedEvent;
            liveOp.Cancel();
            liveOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
            liveOp.State.ChangedEvent += StateOnChangedEvent;
        }

        op.ContextualId = hit.objectId;
        op.Point = hit.positionRelativeObject.ToFloat3();
        // The stored normal is the object-relative normal multiplied by 0.5. A unit normal (0,1,0)
        // is stored as (0,0.5,0).
        op.Normal = (hit.normalRelativeObject * 0.5f).ToFloat3();

        liveOp.PostAsTransient();

        visualizer?.UpdatePosition(state.HitPos, Vector3.zero, Vector3.one);
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        // The operation is completed here only if the import has already finished. Otherwise
        // ExecuteModeAsync completes it once it sees that this mode is no longer current.
        if (!liveTask && liveOp != null)
        {
            liveOp.PostAndComplete();
            liveOp = null;
        }

        // Shift is read only from click data. Any other state data counts as not pressed.
        bool shiftDown = (button.StateData as ClickStateData)?.ShiftDown ?? false;

        EndModeOrNextSplat(c, shiftDown);
    }

    private void EndModeOrNextSplat(IContextAccessor c, bool shiftDown)
    {
        // With shift held, the same target is placed again in a new SplatterMode, and the queue is
        // left unchanged.
        if (shiftDown)
        {
            var s = splattable;
            //Do not dispose the current splat target or remove it from the subsequent splat list
            //This is required to allow the new mode instance to reload in the mesh/other data accurately
            c.Get<ModeController>().SetTransientMode(new SplatterMode(s, subsequentSplats, totalSplatCount));
            return;
        }

        if (subsequentSplats.Count == 0)
            c.Get<ModeController>().ReturnToExplicitMode();
        else
        {
            // The queue is consumed from the front. With three items waiting, the next mode gets
            // the first item and a list of two, while totalSplatCount stays the same.
            var next = subsequentSplats[0];
            subsequentSplats.RemoveAt(0);

            c.Get<ModeController>().SetTransientMode(new SplatterMode(next, subsequentSplats, totalSplatCount));
        }
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch) ||
               button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll);
    }

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (!(button.StateData is AxisStateData)) return;
        var data = button.StateData as AxisStateData;
        // The change in the vertical axis since the last event is used. For mouse scroll it is
        // negated and divided by 30.
        var val = data.NewAxis.y - data.PrevAxis.y;

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll)) val = -val / 30f;

        // The height scale is exponential, so opposite changes cancel out exactly. A d-pad change
        // of 0.5 gives exp(0.65) ≈ 1.92. A scroll change of 30 gives val -1 and exp(-1.3) ≈ 0.27.
        var scale = UnityEngine.Mathf.Exp(val * 1.3f);

        // Only the op data changes here and nothing is posted. The new height is sent with the
        // next transient or final post.
        op.Height *= scale;
    }
}
