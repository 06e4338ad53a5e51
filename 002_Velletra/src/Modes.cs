/*
 * Defines the interaction modes that receive pointing updates and button events: a pointer beam,
 * hover cursors with grab start, a menu placer, and a 2D image splat. PointingMode builds its beam
 * object in SetupMode, repositions it on each ReceivePointing call and destroys it in
 * ShutdownMode, so ReceivePointing relies on SetupMode having run first. SceneInteractionMode
 * decides from permissions and lock state whether the hit object can be grabbed, then hands
 * control to a transient HoldingObjectMode or MovementMode through ModeController. Splat2DMode
 * keeps one live image operation open while an image is produced asynchronously. It posts
 * transient updates as the pointer moves and completes the operation on release, then moves to the
 * next queued SplatterMode.
 */
using System;
using System.Threading.Tasks;
using Assets.Scripts;
using Assets.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.Holo;
using Velletra.LiveRoomSystem;
using UnityEngine;
using Ray = UnityEngine.Ray;

/// <summary>
/// Controls what happens when pointing, near an object, what kind of cursor to show, a combination of identifying the PropertyId being pointed at and the Mode controlling controller inputs
/// </summary>
public class PointingMode : AMode
{
    /// <summary>
    /// Last hit point from ReceivePointing; in VR, while beam acceleration is nonzero, it is set to
    /// the beam origin instead.
    /// </summary>
    public Vector3 HitPos = Vector3.zero;
    /// <summary>
    /// Raw hit distance; BeamLength reports it as 0 while the beam is disabled.
    /// </summary>
    float beamLength;
    public float beamWidth = 0.02f;

    /// <summary>
    /// This default instance is replaced in SetupMode by the setting held in the display space's
    /// PointingStateData, so toggles here are written to that setting.
    /// </summary>
    public ISetting<bool> BeamEnabled = new Setting<bool>(true);
    public float BeamLength => BeamEnabled.Value ? beamLength : 0f;

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        // The change handler is attached later in SetupMode, after this assignment, so it listens
        // to the container's setting rather than the default instance.
        BeamEnabled = c.Get<DisplaySpaceDataContainer>().Get<PointingStateData>().BeamEnabled;

        // The selector is null-safe, so the value is null when there is no connected user and the
        // colours below fall back to blue.
        localAvatarData = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.SubSettingReadonly(cu => cu?.AvatarData);
        localAvatarData.ChangedEvent += LocalAvatarDataOnChangedEvent;

        pointDisplay = UnityEngine.Object.Instantiate(Singletons.WellKnownAssets().PointerBeam);
        var beamRenderer = pointDisplay.GetComponentInChildren<MeshRenderer>();
        // The prefab's shared material is copied and assigned, so later edits through
        // sharedMaterial in LocalAvatarDataOnChangedEvent change this copy, not the prefab asset.
        var mat = new Material(beamRenderer.sharedMaterial);
        mat.color = (localAvatarData.Value?.PrimaryColor ?? Color4F.Blue).WithAlpha(.5f).ToColor();
        mat.SetColor("_PulseColor", (localAvatarData.Value?.SecondaryColor ?? Color4F.Blue).WithAlpha(.2f).ToColor());
        beamRenderer.material = mat;
		
        // In VR the beam is hidden from the spectator view; on desktop it is drawn only in the
        // spectator view.
        pointDisplay.SetLayerRecursive(c.IsVr() ? Layers.NotInSpectator : Layers.OnlyInSpectator);
        // Z scale is the beam length, set in ReceivePointing; it starts at zero so nothing is
        // visible before the first pointing update.
        pointDisplay.transform.localScale = new Vector3(beamWidth, beamWidth, 0);

        BeamEnabled.ChangedEvent += Handle_BeamEnabledChanged;
    }

    /// <summary>
    /// Shows or hides the beam at once; ReceivePointing applies the same flag again on its next
    /// call.
    /// </summary>
    private void Handle_BeamEnabledChanged(bool newvalue, bool oldvalue)
    {
        if (pointDisplay != null)
            pointDisplay.SetActive(newvalue);
    }

    GameObject pointDisplay;

    /// <summary>
    /// Undoes SetupMode: removes both change handlers and destroys the beam instance.
    /// </summary>
    public override void ShutdownMode(IContextAccessor c)
    {
        base.ShutdownMode(c);

        BeamEnabled.ChangedEvent -= Handle_BeamEnabledChanged;
        if (pointDisplay != null)
        {
            UnityEngine.Object.Destroy(pointDisplay);
            pointDisplay = null;
        }
        
        localAvatarData.ChangedEvent -= LocalAvatarDataOnChangedEvent;
    }
    
    private IReadonlySetting<AvatarDataLive> localAvatarData;

    /// <summary>
    /// Recolours the beam with the same blue fallback and alpha values as SetupMode.
    /// </summary>
    private void LocalAvatarDataOnChangedEvent(AvatarDataLive newvalue, AvatarDataLive oldvalue)
    {
        if (pointDisplay != null)
        {
            var beamRenderer = pointDisplay.GetComponentInChildren<MeshRenderer>();
            beamRenderer.sharedMaterial.color = (newvalue?.PrimaryColor ?? Color4F.Blue).WithAlpha(.5f).ToColor();
            beamRenderer.sharedMaterial.SetColor("_PulseColor", (newvalue?.SecondaryColor ?? Color4F.Blue).WithAlpha(.2f).ToColor());
        }
    }

    /// <summary>
    /// Works out a beam origin, then points the beam's forward axis at HitPos and stretches its Z
    /// scale to the distance.
    /// </summary>
    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        beamLength = state.HitDistance;
        HitPos = state.HitPos;

        var from = state.PointerRay.origin;

        // On desktop the beam starts beside the spectator camera, e.g. local (-0.3, -0.25, 0) when
        // PointerHandedness is true, mirrored to +0.3 otherwise.
        if (!Context.IsVr())
        {
            from = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera.transform
                .TransformPoint(UserSettings.Instance.PointerHandedness.Value ? new Vector3(-.3f, -.25f, 0) : new Vector3(.3f, -.25f, 0));
        }
        else
        {
            // In VR the origin is pushed 0.04 units along the ray so the beam starts just ahead of
            // the controller.
            from += .04f * state.PointerRay.direction.normalized;

            // While the beam is being accelerated, the beam is collapsed and hidden, HitPos snaps
            // to the origin, and the early return skips positioning.
            if (state.InputState.BeamAcceleration.magnitude > 0.001)
            {
                pointDisplay.transform.localScale = new Vector3(pointDisplay.transform.localScale.x,
                    pointDisplay.transform.localScale.y, 0f);
                HitPos = from;
                beamLength = 0f;
                pointDisplay.SetActive(false);
                return;
            }
            else
            {
                // Visibility is decided again below by length and BeamEnabled.
                pointDisplay.SetActive(true);
            }
        }

        if (pointDisplay != null)
        {
            // Hidden when the hit is closer than 0.001 or the beam is disabled.
            pointDisplay.SetActive(beamLength > 0.001f && BeamEnabled.Value);

            pointDisplay.transform.position = from;

            var pointTo = HitPos - from;

            // Example: a hit 3 units from the origin gives Z scale 3; lengths above 100 are
            // clamped to 100.
            pointDisplay.transform.forward = pointTo.normalized;
            pointDisplay.transform.localScale = new Vector3(pointDisplay.transform.localScale.x,
                pointDisplay.transform.localScale.y,
                Mathf.Min(pointTo.magnitude, 100f));
        }
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // VR accepts any Execute-category button; desktop accepts only the P key.
        if (c.IsVr())
            return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
        
        if (button.Button.IsKeyCode && button.Button.IsKey(KeyCode.P))
            return true;

        return false;
    }

    public override void ReceiveInteractionEnd(IContextAccessor context, ButtonState button, PointingState state)
    {
        base.ReceiveInteractionEnd(context, button, state);

        // A VR Execute release toggles the beam only when it was not a drag, so dragging never
        // flips it.
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
            if (!button.WasDragged)
                BeamEnabled.Value = !BeamEnabled.Value;
        
        if (button.Button.IsKey(KeyCode.P)) BeamEnabled.Value = !BeamEnabled.Value;
    }
}

/// <summary>
/// Handles showing hover cursors over things that can be grabbed
/// </summary>
public class SceneInteractionMode : AMode
{
    /// <summary>
    /// Hit distance while a grabbable object is under the VR pointer, -1 otherwise; only written on
    /// the VR path.
    /// </summary>
    public ISetting<float> GrabDist = new Setting<float>();
    /// <summary>
    /// Written only on the desktop path; null means no hover cursor.
    /// </summary>
    public ISetting<CursorData> currentCursor = new Setting<CursorData>();

    public override IReadonlySetting<CursorData> CurrentCursor => currentCursor;

    enum GrabState
    {
        DoNotShow = 0, Grabbable = 1, NotGrabbable = 2
    }

    /// <summary>
    /// Inner GrabbableObjects are returned only when root selection is off and the
    /// "space:objectHierarchy" policy allows viewing. Otherwise the GrabbableObject on the hit
    /// object's RootObjectIdentifier is used, or null.
    /// </summary>
    GrabbableObject GetGrabObject(IContextAccessor c, PointingState state)
    {
        var objectView = false;
        if (state.PropertyIdRaycastedTo != null)
            objectView = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:objectHierarchy", state.PropertyIdRaycastedTo);
        if (!ContextHelpers.ControllerDataContainer(c).Get<SelectionModeState>().SelectingRootObjects.Value)
        {
            if (objectView)
                return state.ObjectRaycastedTo?.GetComponentInAllParents<GrabbableObject>();
        }
        return state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.GetComponent<GrabbableObject>();
    }

    /// <summary>
    /// Checks run in order: Ignored behaviour gives NotGrabbable before any policy check. Both the
    /// "space:grab" and "space:properties:transform" policies are then required. A locked root
    /// gives DoNotShow, and so does a missing grab object. Example: both policies pass, not locked,
    /// grab object present → Grabbable.
    /// </summary>
    GrabState GetGrabState(GrabbableObject grabOb, PointingState state)
    {
        if (grabOb != null && grabOb.GrabBehavior == GrabbableData.MovementTypeEnum.Ignored)
            return GrabState.NotGrabbable;
		
        var grabbable = false;

        if (state.PropertyIdRaycastedTo != null)
            grabbable = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:grab", state.PropertyIdRaycastedTo) && RoleAndPermissionHelpers
                .QuickEvaluateContentPolicy("space:properties:transform", state.PropertyIdRaycastedTo);
        
        if (!grabbable)
            return GrabState.NotGrabbable;

        if (grabOb != null)
            if (PropertyShortcuts.ObjectLocked(state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()).Value)
                return GrabState.DoNotShow;
        
        return grabOb != null ? GrabState.Grabbable : GrabState.DoNotShow;
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        var grabOb = GetGrabObject(c, state);

        GrabState grabState = GetGrabState(grabOb, state);
        // In VR only GrabDist is updated; the cursor setting is left unchanged.
        if (c.IsVr())
        {
            if (grabOb != null)
                GrabDist.Value = state.HitDistance;
            else
                GrabDist.Value = -1f;
        }
        else
        {
            if (grabOb != null)
            {
                var direct = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera.transform;
                // True when the parallel movement plane is near horizontal: |normal·up| > cos 80°
                // ≈ 0.17, i.e. the normal lies within 80° of vertical.
                var toDirect =
                    Mathf.Abs(Vector3.Dot(
                        MovementStrategyPicker.GetParallelMovementStrat(state, grabOb.transform, direct)
                            .MovePlane.normal, new Vector3(0, 1, 0))) > Math.Cos(80 * Angle.Deg2Rad);
                // True when the camera looks steeply up or down: |forward·up| > 0.8, within about
                // 37° of vertical.
                var watchingUpwards = Mathf.Abs(Vector3.Dot(state.InputCamera.transform.forward, new Vector3(0, 1, 0))) > 0.8f;
                switch (grabState)
                {
                    case GrabState.NotGrabbable:
                        currentCursor.Value = WellKnownCursors.Instance.CursorNoGrab;
                        break;
                    case GrabState.Grabbable:
                        // The downward-plane cursor is used only for a near-horizontal plane seen
                        // from a non-steep camera angle; every other grabbable case shows the
                        // forward cursor.
                        if (toDirect == true && !watchingUpwards)
                        {
                            currentCursor.Value = WellKnownCursors.Instance.CursorParallelMovePlaneDown;
                        }
                        else
                        {
                            currentCursor.Value = WellKnownCursors.Instance.CursorParallelMovePlaneForward;
                        }
                        break;
                    case GrabState.DoNotShow:
                        currentCursor.Value = null;
                        break;
                }
            }
            else
                currentCursor.Value = null;
        }
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        var pickupForView = GetGrabObject(c, state)?.IdToMove;

        // Requires an Execute button, a movable id, no existing pickup of that id, Alt not held,
        // and TagTracker permission.
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && pickupForView != null &&
               !ObjectPickupLocker.PickedUp(pickupForView) && !state.AltDown && TagTracker.CanPickUp(pickupForView);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Selection is attempted before the grab check, so clicking a non-grabbable object can
        // still select it.
        SelectingHelpers.AttemptSelection(button, state, c);
            
        var grabController = GetGrabObject(c, state);
        var grabState = GetGrabState(grabController, state);
        if (grabState != GrabState.Grabbable)
            return;

        // Mirrored objects get their transform bound to the local user's right controller
        // transform by a transient live op, whose handle is passed to HoldingObjectMode.
        if (grabController.GrabBehavior == GrabbableData.MovementTypeEnum.Mirrored)
        {
            //get player hand
            var conn = Singletons.SessionController().UsersController.LocalUser.Value.User.ConnectionId;
            // For connection id "abc" this path is "/users/abc/rightCtrl/transform".
            var userProp = new PropertyId($"/users/{conn}/rightCtrl/transform");

            var l = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(new OpPropertyUpdateLive()
            {
                Property = grabController.IdToMove.Push("transform"),
                Assignment = new TransformPropertyAssignmentLive()
                {
                    SetGeneratorPb = new TransformSet()
                    {
                        Ref = userProp.ToPb()
                    }
                }
            });
            l.PostAsTransient();

            c.Get<ModeController>().SetTransientMode(new HoldingObjectMode(grabController.IdToMove, l, true));
        }
        else
        {
            var id = grabController.IdToMove;
            var obj = Singletons.SessionObjectTracker().FindGameObjectWithId(grabController.IdToMove);

            var movementStrats = MovementStrategyPicker.SetStrategies(grabController.GrabBehavior, obj, state, c.IsVr(), c);

            // Moves the whole root object: the GameObject falls back to the hit one if no
            // RootObjectIdentifier is found, and the id is converted with ToRootId.
            if (movementStrats.ForceMoveRoot)
            {
                obj = obj?.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject ?? obj;
                id = id.ToRootId();
            }

            // Movement starts from the current hit position and controller orientation.
            var mode = new MovementMode(new NodeSelection(id), state.HitPos, state.ControllerOrientation,
                movementStrats, c.IsVr());
            c.Get<ModeController>().SetTransientMode(mode);
        }
    }
}

/// <summary>
/// Declares no members; all behaviour comes from AMode.
/// </summary>
public class SocialMode : AMode
{
    
}

public class SpatialMenuMoverMode : AMode
{
    private readonly GameObject menu;
    private GameObject controller;
    private Action onPlaced;

    /// <summary>
    /// The menu is parented to the controller in the constructor, so it follows the controller as
    /// soon as the mode is created.
    /// </summary>
    public SpatialMenuMoverMode(IContextAccessor context, GameObject menu, Action onPlaced)
    {
        this.menu = menu;
        this.onPlaced = onPlaced;
        controller = ContextHelpers.ControllerDataContainer(context).gameObject;
        menu.transform.SetParent(controller.transform);
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Every button is accepted, but only Execute presses place the menu.
        return true;
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        base.ReceiveInteractionBegin(c, button, state);

        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            // The menu moves from the controller to the camera rig at the same world position,
            // then onPlaced is invoked if set; the mode does not end itself.
            var temp = menu.transform.position;
            menu.transform.SetParent(Singletons.CameraRigTransform());
            menu.transform.position = temp;
            onPlaced?.Invoke();
        }
    }
}

public class Splat2DMode : AMode
{
    /// <summary>
    /// op holds the image data edited in place; liveOp posts it and is set to null once posted
    /// complete or cancelled, which later calls check for.
    /// </summary>
    OpImage2dLive op;
    LiveOpHandler<OpImage2dLive> liveOp;
    
    /// <summary>
    /// Visualizer is a smaller version of this same object
    /// Visualizer is destroyed and actual splat is "current"
    /// </summary>
    ISplatterVisualizer visualizer;

    /// <summary>
    /// initialPlacement is cast with as, so it is null unless the intersection is a drawing
    /// surface; SetupMode dereferences it, which is what SplatAllowed checks.
    /// </summary>
    public Splat2DMode(ISplattableObject splattable, SessionRayIntersection direct, PointingState state, System.Collections.Generic.List<ISplattable> subsequentSplats, int totalSplatCount)
    {
        this.subsequentSplats = subsequentSplats;
        this.totalSplatCount = totalSplatCount;
        this.splattable = splattable;

        lastMousePlacementState = state;
        initialPlacement = direct as SessionRayIntersectionDrawingSurface;
    }

    PointingState lastMousePlacementState;
    SessionRayIntersectionDrawingSurface initialPlacement;
    ISplattableObject splattable;
    
    /// <summary>
    /// True while ExecuteModeAsync runs; ReceiveInteractionEnd completes the op itself only when
    /// this is false.
    /// </summary>
    bool liveTask;
    
    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);

        visualizer = c.Get<ISplatterVisualizer>();
        visualizer.Display(c, splattable.ProcessData, splattable.ObjectProcessData);
        
        // Creates the op on the starting surface with a new id, the current board state, a spinner
        // placeholder at progress 0, and height 120.
        var newId = PropertyDefs.AnnotationContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId());
        op = new OpImage2dLive(initialPlacement.objectId, newId, 
            initialPlacement.sessionObject.obj.GetComponentInChildren<AnnotationSurfaceController>().CurrentBoardState.Value,
            new ContentTypeProgress(new ProgressObject(){Mode = ProgressObject.ProgressMode.Spinner, Progress = 0f})){Height = 120f};

        // Drops a previous handler's subscription if SetupMode runs again on this instance.
        if (liveOp != null)
            liveOp.State.ChangedEvent -= StateOnChangedEvent;
        liveOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create<OpImage2dLive>(op);
        liveOp.State.ChangedEvent += StateOnChangedEvent;
        liveTask = true;
        // Not awaited; ExecuteModeAsync catches its own exceptions.
        _ = ExecuteModeAsync(c);
    }

    /// <summary>
    /// On completion or cancellation the handler detaches and forgets the op; cancellation also
    /// cancels the splattable.
    /// </summary>
    private void StateOnChangedEvent(LiveOpHandler.OperationState newvalue, LiveOpHandler.OperationState oldvalue)
    {
        if (newvalue == LiveOpHandler.OperationState.PostedCompleted || newvalue == LiveOpHandler.OperationState.PostedCancelled)
        {
            liveOp.State.ChangedEvent -= StateOnChangedEvent;
            liveOp = null;
        }

        if (newvalue == LiveOpHandler.OperationState.PostedCancelled)
        {
            splattable.Cancel();
        }
    }

    async Task ExecuteModeAsync(IContextAccessor c)
    {
        // Replaces the visualizer display with one driven only by ProcessData.
        c.Get<ISplatterVisualizer>().Shutdown();
        c.Get<ISplatterVisualizer>().Display(c, splattable.ProcessData);

        try
        {
            splattable.ProcessData.Progress.ChangedEvent += ProgressOnChangedEvent;
            var image = await splattable.DoSplatAsync();
            
            // The image replaces the placeholder only if the op is still live. If the user already
            // released and another mode is current, ReceiveInteractionEnd skipped completion while
            // liveTask was true, so the op is completed here.
            if (liveOp != null)
            {
                op.Image = image;

                if (c.Get<ModeController>().CurrentMode != this)
                {
                    liveOp.PostAndComplete();
                    liveOp = null;
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure cancels the op; cancellation exceptions are not logged.
            liveOp?.Cancel();
            liveOp = null;
            if (!(ex is OperationCanceledException))
                DebugOutput.Error($"Failure while initializing new object:\n{ex}");
        }
        finally
        {
            splattable.ProcessData.Progress.ChangedEvent -= ProgressOnChangedEvent;
        }
        
        // Cleared after both success and failure, so a later release completes the op directly.
        liveTask = false;
    }
    
    /// <summary>
    /// Copies progress into the placeholder and posts it; once op.Image holds the real image the
    /// type check fails and nothing is posted.
    /// </summary>
    private void ProgressOnChangedEvent(ProgressObject newvalue, ProgressObject oldvalue)
    {
        if (liveOp == null)
            return;

        if (op.Image is ContentTypeProgress pcont)
        {
            pcont.Progress = newvalue;
            liveOp.PostAsTransient();
        }
    }

    /// <summary>
    /// Only detaches the state handler and visualizer; the op itself is neither completed nor
    /// cancelled here.
    /// </summary>
    public override void ShutdownMode(IContextAccessor c)
    {
        if (liveOp != null)
            liveOp.State.ChangedEvent -= StateOnChangedEvent;
        
        visualizer?.Shutdown();
        visualizer = null;
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        lastMousePlacementState = state;
        PlaceOnPointingState(lastMousePlacementState);
        // This posts again even when PlaceOnPointingState returned early, which keeps the
        // transient op alive. It is skipped once liveOp has been cleared on completion or
        // cancellation.
        liveOp?.PostAsTransient();
    }


    public static bool SplatAllowed(SessionRayIntersection intersection)
    {
        return intersection is SessionRayIntersectionDrawingSurface;
    }

    /// <summary>
    /// Both the main ray and the offset ray must hit drawing surfaces, and the main hit's objectId
    /// must equal op.ContextualId; otherwise nothing is moved.
    /// </summary>
    void PlaceOnPointingState(PointingState state)
    {
        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo,
            state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay) as SessionRayIntersectionDrawingSurface;

        var offsetIntersection = SessionRayIntersectionFinder
            .RaycastSessionIntersecion(state.OffsetRay, state.InputState.BeamAcceleration,
                state.InputCamera.cullingMask) as SessionRayIntersectionDrawingSurface;

        if (intersection == null)
            return;

        if (offsetIntersection == null)
            return;

        if (Equals(intersection.objectId, op.ContextualId))
        {
            // Rotation is the angle, in degrees, of the vector from the main hit's page position
            // to the offset hit's page position.
            var angle = Float2.FromTo(intersection.pagePos, offsetIntersection.pagePos).GetAngle()
                .RadiansToDegrees();
            op.Rotation = angle;
            op.Point = intersection.pagePos;

            liveOp?.PostAsTransient();
            
            visualizer?.UpdatePosition(state.HitPos, Vector3.zero, Vector3.one);
        }
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Completes the op only if the image task has finished; otherwise ExecuteModeAsync
        // completes it after seeing the mode change.
        if (!liveTask)
        {
            if (liveOp != null)
            {
                liveOp.PostAndComplete();
                liveOp = null;
            }
        }
        
        // Shift is read from click data; other state data counts as not shifted.
        EndModeOrNextSplat(c, (button.StateData as ClickStateData)?.ShiftDown ?? false);
    }

    /// <summary>
    /// With Shift, splats the same item again. Otherwise it takes the next queued item or returns
    /// to the explicit mode. Example: queue [A, B] → SplatterMode(A), queue [B]; then
    /// SplatterMode(B), queue []; then ReturnToExplicitMode.
    /// </summary>
    private void EndModeOrNextSplat(IContextAccessor c, bool shiftDown)
    {
        if (shiftDown)
        {
            var nextSplat = splattable;
            c.Get<ModeController>().SetTransientMode(new SplatterMode(nextSplat, subsequentSplats, totalSplatCount));
        }
        else
        {
            if (subsequentSplats.Count == 0)
            {
                c.Get<ModeController>().ReturnToExplicitMode();
            }
            else
            {
                var nextSplat = subsequentSplats[0];
                subsequentSplats.RemoveAt(0);
                c.Get<ModeController>().SetTransientMode(new SplatterMode(nextSplat, subsequentSplats, totalSplatCount));
            }
        }
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Only D-pad touch and mouse scroll resize the image.
        return button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch) ||
               button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll);
    }

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (!(button.StateData is AxisStateData))
            return;
        AxisStateData dta = button.StateData as AxisStateData;


        // Scroll deltas are negated and divided by 30; D-pad deltas are used as given.
        float diff = dta.NewAxis.y - dta.PrevAxis.y;
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll)) diff = -diff / 30;

        // Exponential scaling makes opposite moves cancel. Example: D-pad y 0.2→0.4 gives factor
        // exp(0.26) ≈ 1.30, so height 120 → about 156; a scroll delta of 30 gives exp(-1.3) ≈
        // 0.27.
        var scaleFactor = Mathf.Exp(diff * scaleTo);
        op.Height *= scaleFactor;
        liveOp?.PostAsTransient();
    }

    private const float scaleTo = 1.3f;

    /// <summary>
    /// Remaining items, consumed from the front; the same list instance is passed to each following
    /// SplatterMode.
    /// </summary>
    private System.Collections.Generic.List<ISplattable> subsequentSplats;
    private int totalSplatCount;
}
