/*
 * Turns touch gestures into camera movement strategies and tap selections. ReceiveInteractionBegin
 * records where a gesture starts (hit distance, two-finger start positions) and removes any
 * coasting rotation. ReceiveChange, gated by ReceiveChangeAllowed, sends each frame of one- and
 * two-finger input to the environment or object handler picked by the shared touch camera mode.
 * ReceiveInteractionEnd starts a coasting rotation after a one-finger drag, or attempts a
 * selection on a tap, then resets the gesture state. A two-finger gesture must first leave a dead
 * zone, and is then classified once as zoom or pan for the rest of the interaction.
 */
using UnityEngine;
using Velletra.EngineConnector.CameraSystem;
using Velletra.Base.Settings;
using Velletra.Base.Math;
using Velletra.EngineConnector;
using Velletra.Base.Core;
using static Velletra.UI.Content.SpatialUi_Base;
using static Velletra.UI.Content.SpatialUi_ContextMenus;
using Velletra.Base;
using CameraType = Velletra.EngineConnector.CameraSystem.CameraType;
using Ray = UnityEngine.Ray;

public class DefaultTouchMode : AMode
{
    /// <summary>
    /// Double-tap begins are forwarded here only outside AR mode, while every interaction end is
    /// forwarded here.
    /// </summary>
    CameraMovementInputReceiver cameraInputHandler = new CameraMovementInputReceiver();

    /// <summary>
    /// Classification of a two-finger gesture: Off until the dead zone is passed and movement is
    /// seen, then fixed until the interaction ends.
    /// </summary>
    private enum TwoTouchMoveType
    {
        Off,
        Zoom,
        Pan
    }
    /// <summary>
    /// Dead zone, in the same screen units as the touch positions, that each finger must move
    /// beyond from its start position before two-finger gestures take effect.
    /// </summary>
    private static readonly float MOVE_BUFFER = 40;

    /// <summary>
    /// Perspective environment zoom moves the camera along the ray by the change in finger
    /// separation times this value.
    /// </summary>
    private static readonly float ZOOM_SPEED = .5f;
    /// <summary>
    /// Converts a change in finger separation into dolly distance for object-mode and orthographic
    /// zoom; a 100-unit spread with scale factor 1 gives a DeltaDistance of -0.065.
    /// </summary>
    private static readonly float OBJ_ZOOM_COEFF = .00065f;

    /// <summary>
    /// Set once both fingers pass MOVE_BUFFER; cleared at two-finger begin and at every interaction
    /// end.
    /// </summary>
    bool moveBufferPassed = false;

    /// <summary>
    /// Raycast hit distance at touch down, used to scale perspective environment pans.
    /// </summary>
    float hitDistDown = 0;

    /// <summary>
    /// Finger separation from the previous two-finger frame, seeded at two-finger begin so the
    /// first frame's change is measured from the start.
    /// </summary>
    float lastDistBetweenTouches = 0;

    /// <summary>
    /// Finger A's position from the previous two-finger frame; pans move by the difference between
    /// it and the current position.
    /// </summary>
    Vector2 lastTouchPosition;

    Vector2 startPosA = Vector2.zero, startPosB = Vector2.zero;

    SelectionData focusedObjects;
    TwoTouchMoveType moveType;

    ICameraMovementStrategy objFocusLerp;

    /// <summary>
    /// Created when a one-finger drag ends, and removed from the camera manager on the next
    /// one-finger touch down.
    /// </summary>
    RotateContinuouslyDampenedAroundEyeCameraMovement coastCamera;


    /// <summary>
    /// Shared camera behaviour data whose TouchCameraMode picks environment or object handling in
    /// ReceiveChange.
    /// </summary>
    CameraBehaviorData CameraModeData;

    /// <summary>
    /// Caches the global camera behaviour data and the controller's selection data; ReceiveChange
    /// reads CameraModeData, so this must run before it.
    /// </summary>
    public override void SetupMode(IContextAccessor context)
    {
        base.SetupMode(context);

        CameraModeData = Singletons.GlobalDataContainer().Get<CameraBehaviorData>();

        focusedObjects = context.Get<ControllerDataContainer>().Get<SelectionData>();
    }

    /// <summary>
    /// Accepts every interaction, so every begin and end reaches this mode.
    /// </summary>
    public override bool ReceiveInteractionAllowed(IContextAccessor context, ButtonState button, PointingState state)
    {
        return true;
    }

    /// <summary>
    /// Set at begin and cleared at end, so ReceiveChange only acts on gestures whose begin this
    /// mode received.
    /// </summary>
    bool caughtBeginInteraction = false;
    public override void ReceiveInteractionBegin(IContextAccessor context, ButtonState button, PointingState state)
    {
        caughtBeginInteraction = true;

        hitDistDown = state.HitDistance;

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch))
        {
            //stop the camera movement ON TOUCH DOWN since the one finger is pretty easy to initiate accidental movement

            //with the current camera, we stop, and if theres a small movement, we carry on. the weighting maybe change
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.RemoveStrategy(coastCamera);
        }

        // Pointing is passed before the begin so the receiver has the current pointer state;
        // DrawMode is excluded.
        if (!Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value)
        {
            if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerDoubleTap) && !(context.Get<ModeController>().CurrentMode is DrawMode))
            {
                cameraInputHandler.ReceivePointing(context, state);
                cameraInputHandler.ReceiveInteractionBegin(context, button, state);
            }
        }


        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.TwoFingerTouch))
        {
            // A two-finger touch is expected to carry TwoTouchStateData; the direct cast throws on
            // any other type.
            TwoTouchStateData data = (TwoTouchStateData)button.StateData;
            startPosA = data.PositionA;
            startPosB = data.PositionB;
            // Seeding the separation and clearing the buffer flag makes every new two-finger
            // gesture start inside the dead zone.
            lastDistBetweenTouches = Vector2.Distance(startPosA, startPosB);
            moveBufferPassed = false;
        }

        // A four-finger touch toggles the screen-space menus only outside dev or stage builds with
        // verbose logging off, and only while in a room.
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.FourFingerTouch) && !AppInfo.DevOrStageBuild && !SystemSettings.EnableVerboseLogging)
        {
            if (Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
            {
                UserSettings.Instance.ScreenspaceMenusVisible.Toggle();
            }
        }
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        ObjectTypeIdentifier objType = null;

        // The released-on object's type identifier is looked up in its children first, then in its
        // parents.
        if (!state.ObjectRaycastedTo.NullOrDestroyed())
            objType = state.ObjectRaycastedTo.GetComponentInChildren<ObjectTypeIdentifier>() ?? state.ObjectRaycastedTo.GetComponentInAllParents<ObjectTypeIdentifier>();

        // Releasing any button on a local AR plane ends floor picking and calibrates to that
        // plane's handler.
        if (objType != null && objType.ObjectType.Value == ObjectTypeIdentifier.MenuType.localArPlane)
        {
            Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.Value = ARDataContainer.FloorCalibrationState.NotCalibrating;
            DeviceBasedInterfaceProvider.ArPlanesManager.CalibrateToPlane(state.ObjectRaycastedTo.GetComponentInChildren<ArPlaneHandler>());
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerLongTap))
        {
            if (button.WasDragged)
            {
                // Camera history four frames back and the current frame give the drag's angular
                // velocity.
                CameraDataManager.CameraDataHistoryEntry prev = Singletons.DeviceInitManager().Device.Spectator?.CameraManager.GetCameraDataFromNFramesAgo(4);
                CameraDataManager.CameraDataHistoryEntry current = Singletons.DeviceInitManager().Device.Spectator?.CameraManager.GetCameraDataFromNFramesAgo(0);

                //add the coast
                if (current.Time - prev.Time > .001)
                {
                    // Created only when the four-frame interval exceeds 1 ms, which keeps the
                    // divisions below away from near-zero time; incline is damped twice as
                    // strongly as azimuth.
                    coastCamera = new RotateContinuouslyDampenedAroundEyeCameraMovement();
                    coastCamera.DampeningAzimuth = 10;
                    coastCamera.DampeningIncline = 20;

                    // Velocity is the old angle minus the new one, over the elapsed time; azimuth
                    // going from 1.00 to 0.90 rad over 0.05 s gives 2 rad/s.
                    coastCamera.AzimuthRadiansPerSecond = (prev.Camera.AzimuthRadians - current.Camera.AzimuthRadians) / (float)(current.Time - prev.Time);
                    coastCamera.InclineRadiansPerSecond = (prev.Camera.InclineRadians - current.Camera.InclineRadians) / (float)(current.Time - prev.Time);

                    // Kept in coastCamera so the next one-finger touch down can remove it.
                    Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(coastCamera);
                }
            }
            else
            {
                //this is a normal tap
                SelectingHelpers.AttemptSelection(button, state, c);
            }
        }

        // Resetting the classification and buffer makes the next gesture start from the dead zone
        // again.
        moveType = TwoTouchMoveType.Off;
        moveBufferPassed = false;

        caughtBeginInteraction = false;

        // Every end is forwarded, whether or not the receiver saw the matching begin.
        cameraInputHandler.ReceiveInteractionEnd(c, button, state);
    }




    /// <summary>
    /// A change passes only after a caught begin, and only for one-, two- or three-finger touches.
    /// </summary>
    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        return caughtBeginInteraction && (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch) ||
            button.Button.IsKey(ButtonPressIdentifier.PressableButtons.TwoFingerTouch) ||
            button.Button.IsKey(ButtonPressIdentifier.PressableButtons.ThreeFingerTouch));
    }
    /// <summary>
    /// Camera changes happen only in a room and outside AR mode; the touch camera mode picks the
    /// handler, and any other value does nothing.
    /// </summary>
    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom && !Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value)
        {
            if (CameraModeData.TouchCameraMode.Value == ETouchCameraMode.Environment)
            {
                HandleChangeEnvironmentMode(button, state);
            }

            if (CameraModeData.TouchCameraMode.Value == ETouchCameraMode.Object)
            {
                HandleChangeObjectMode(button, state);
            }
        }
    }

    #region TOUCH HANDLING

    void HandleChangeEnvironmentMode(ButtonState button, PointingState state)
    {
        CameraData current = Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current;

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch))
        {

            Vector2 delta = Vector2.zero;

            // A touch uses its per-frame delta directly; axis input is scaled by 10.
            if (button.StateData is TouchStateData singlestate)
            {
                delta = singlestate.Delta;
            }
            else if (button.StateData is AxisStateData axis)
            {
                delta = axis.Change * 10;
            }

            // Orthographic cameras pan by view; otherwise the camera rotates around the eye by
            // -0.1° per delta unit, so a delta.x of 50 gives -5° of azimuth.
            if (current.CamType == CameraType.Orthographic)
            {
                ICameraMovementStrategy targetStrategy = CameraMovementHelpers.GetOrthoCameraPanByViewStrategy(button.StateData, current);
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(targetStrategy);
            }
            else
            {
                RotateAroundEyeCameraMovement move = new RotateAroundEyeCameraMovement();
                move.AzimuthRadians = -delta.x * Angle.DegreesToRadians(.1f);
                move.InclineRadians = -delta.y * Angle.DegreesToRadians(.1f);

                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(move);
            }
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.TwoFingerTouch))
        {
            // The as-cast yields null for other state types, and the next line would then throw.
            TwoTouchStateData state2 = button.StateData as TwoTouchStateData;

            float dist = Vector2.Distance(state2.PositionA, state2.PositionB);

            // Inside the dead zone both fingers must move more than MOVE_BUFFER from their starts;
            // no camera movement happens until then.
            if (!moveBufferPassed)
            {//building up a buffer, dont do any processing yet
                moveBufferPassed = Vector2.Distance(((TwoTouchStateData)button.StateData).PositionA, startPosA) > MOVE_BUFFER &&
                    Vector2.Distance(((TwoTouchStateData)button.StateData).PositionB, startPosB) > MOVE_BUFFER;
            }
            else if (state2.DeltaPosA.sqrMagnitude + state2.DeltaPosB.sqrMagnitude > 10) //use difference because some devices like S20 occasionally report odd position A-B serie
            {
                // A negative dot product of the finger deltas means the fingers move apart or
                // together (Zoom); otherwise they move together (Pan). For example, A (5,0) and B
                // (-5,0) give -25, which is Zoom. Frames whose summed squared deltas are 10 or
                // less are skipped first.
                if (moveType == TwoTouchMoveType.Off)
                {
                    moveType = Vector2.Dot(state2.DeltaPosA, state2.DeltaPosB) < 0 ? TwoTouchMoveType.Zoom : TwoTouchMoveType.Pan;
                }

                if (moveType == TwoTouchMoveType.Zoom)
                {
                    // Zoom moves along the ray through the finger midpoint: forward when the
                    // fingers spread, backward (negated direction) when they pinch.
                    Vector2 attempted = (state2.PositionA + state2.PositionB) / 2;
                    Ray ray = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera.ScreenPointToRay(attempted);

                    if (lastDistBetweenTouches > dist)
                    {
                        EnvironmentModeZoom(-ray.direction, dist, button.StateData, current);
                    }
                    else
                    {
                        EnvironmentModeZoom(ray.direction, dist, button.StateData, current);
                    }
                }
                if (moveType == TwoTouchMoveType.Pan)
                {
                    EnvironmentCameraPan(state2.PositionA, button.StateData, current);
                }
            }

            // Updated on every frame, including dead-zone and skipped frames, so changes always
            // measure from the previous frame.
            lastDistBetweenTouches = dist;
            lastTouchPosition = state2.PositionA;
        }
    }

    //object mode ( done by the button /ui )
    void HandleChangeObjectMode(ButtonState button, PointingState state)
    {
        CameraData current = Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current;
        Camera camera = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera;

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch))
        {
            // Orthographic cameras pan by view; otherwise the camera orbits the focus at -0.5° per
            // delta unit.
            if (current.CamType == CameraType.Orthographic)
            {
                ICameraMovementStrategy targetStrategy = CameraMovementHelpers.GetOrthoCameraPanByViewStrategy(button.StateData, current);
                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(targetStrategy);
            }
            else
            {
                Vector2 delta = Vector2.zero;

                if (button.StateData is TouchStateData singlestate)
                {
                    delta = singlestate.Delta;
                }
                else if (button.StateData is AxisStateData axis)
                {
                    delta = axis.Change * 10;
                }

                // A delta of (20,-10) gives an azimuth of -10° and an incline of +5°, in radians.
                RotateAroundFocusCameraMovement strat = new RotateAroundFocusCameraMovement()
                {
                    AzimuthRadians = -Angle.DegreesToRadians(delta.x * .5f),
                    InclineRadians = -Angle.DegreesToRadians(delta.y * .5f),
                };

                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(strat);
            }
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.TwoFingerTouch))
        {
            TwoTouchStateData state2 = button.StateData as TwoTouchStateData;

            // Unlike environment mode, there is no minimum-movement check once the dead zone is
            // passed.
            if (!moveBufferPassed)
            {//building up a buffer, dont do any processing yet
                moveBufferPassed = Vector2.Distance(((TwoTouchStateData)button.StateData).PositionA, startPosA) > MOVE_BUFFER &&
                    Vector2.Distance(((TwoTouchStateData)button.StateData).PositionB, startPosB) > MOVE_BUFFER;
            }

            else
            {
                if (moveType == TwoTouchMoveType.Off)
                {
                    moveType = Vector2.Dot(state2.DeltaPosA, state2.DeltaPosB) < 0 ? TwoTouchMoveType.Zoom : TwoTouchMoveType.Pan;
                }

                if (moveType == TwoTouchMoveType.Zoom)
                {
                    // The scale grows exponentially with ortho height times 0.1 or with camera
                    // distance, capped at 100. A distance of 2 gives e² ≈ 7.39; a distance of 5
                    // gives 148, capped to 100.
                    float scalefactors = Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.CamType == CameraType.Orthographic ? Mathf.Min(Mathf.Exp(Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.OrthoHeight * .1f), 100) : Mathf.Min(Mathf.Exp(Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.Distance), 100);

                    // Spreading the fingers makes DeltaDistance negative: a 100-unit spread gives
                    // -0.065 × scale.
                    DollyByDistanceCameraMovement dolly = new DollyByDistanceCameraMovement()
                    {
                        DeltaDistance = -(Vector2.Distance(state2.PositionA, state2.PositionB) - lastDistBetweenTouches) * OBJ_ZOOM_COEFF * scalefactors,
                    };

                    Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(dolly);
                    // A perspective dolly and an orthographic dolly are both added for every zoom
                    // frame, whatever the camera type.
                    Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(GetOrthoZoomMode(button.StateData));
                }

                if (moveType == TwoTouchMoveType.Pan)
                {
                    // Pan follows finger A's movement since the previous frame.
                    Vector2 spanDiff = state2.PositionA - lastTouchPosition;

                    // In ortho the pan uses the frame-to-frame finger movement in viewport units.
                    Vector3 diffPos = new Vector3(spanDiff.x / camera.pixelWidth, spanDiff.y / camera.pixelHeight, 0);

                    if (current.CamType == CameraType.Orthographic)
                    {
                        // Orthographic pan is viewport fraction × aspect × distance; 192 px on a
                        // 1920 px width at aspect 16/9 and distance 10 gives a RightChange of
                        // about -1.78.
                        PanByViewCameraMovementNoTimestep move = new PanByViewCameraMovementNoTimestep()
                        {
                            RightChange = -diffPos.x * camera.aspect * current.Distance,
                            UpChange = -diffPos.y * current.Distance
                        };

                        Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(move);
                    }
                    else
                    {
                        // Perspective pan moves 0.1 per pixel of finger movement, negated.
                        PanByViewCameraMovement move = new PanByViewCameraMovement()
                        {
                            RightChange = -(spanDiff.x * .1f),
                            UpChange = -(spanDiff.y * .1f),
                        };

                        Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(move);
                    }
                }

                // Every frame processed after the dead zone clears objFocusLerp.
                objFocusLerp = null;
            }

            // Updated on every frame so that the zoom and pan changes are measured from the
            // previous frame.
            lastDistBetweenTouches = Vector2.Distance(state2.PositionA, state2.PositionB);
            lastTouchPosition = state2.PositionA;
        }
    }

    /// <summary>
    /// Same as the object-mode zoom, but with ortho height scaled by 0.2; a height of 10 gives e² ≈
    /// 7.39. It reads lastDistBetweenTouches, so it must be called before the caller overwrites it.
    /// </summary>
    ICameraMovementStrategy GetOrthoZoomMode(IButtonStateData data)
    {
        float scalefactors = Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.CamType == CameraType.Orthographic ? Mathf.Min(Mathf.Exp(Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.OrthoHeight * .2f), 100) : Mathf.Min(Mathf.Exp(Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.Distance), 100);

        // The data must be TwoTouchStateData or the access below throws.
        TwoTouchStateData state2 = data as TwoTouchStateData;

        return new OrthoDollyByDistanceMovementStrategy()
        {
            DeltaDistance = -((Vector2.Distance(state2.PositionA, state2.PositionB) - lastDistBetweenTouches) * OBJ_ZOOM_COEFF) * scalefactors,
        };
    }

    // Environment zoom, simple raycasting
    void EnvironmentModeZoom(Vector3 raydir, float distanceBetweenTouches, IButtonStateData data, CameraData cam)
    {
        // The change is unsigned; the caller's choice of raydir decides the direction.
        float change = Mathf.Abs(distanceBetweenTouches - lastDistBetweenTouches);

        // At most one of these branches matches a given camera type.
        if (cam.CamType == CameraType.Orthographic)
        {
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(GetOrthoZoomMode(data));
        }

        if (cam.CamType == CameraType.Perspective)
        {
            // A separation change of 20 moves the camera 10 along the ray direction.
            PanByViewGivenDirectionCameraMovement pan = new PanByViewGivenDirectionCameraMovement()
            {
                Direction = raydir.ToFloat3() * change * ZOOM_SPEED
            };

            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(pan);
        }

        if (cam.CamType == CameraType.ThirdPerson || cam.CamType == CameraType.ThirdPersonSelf)
        {
            if (lastDistBetweenTouches > 1f) // to eliminate jumps, where touch were close to each other, don't move
            {
                // The multiplier is the new separation over the old, so going from 200 to 220
                // gives 1.1.
                DollyByOffsetThirdPersonCameraMovement tp = new DollyByOffsetThirdPersonCameraMovement()
                {
                    Multiplier = distanceBetweenTouches / lastDistBetweenTouches
                };

                Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(tp);
            }
        }
    }

    //out of a pinch event
    void EnvironmentCameraPan(Vector2 touchPosition, IButtonStateData stateData, Velletra.EngineConnector.CameraSystem.CameraData current)
    {
        // Pans scale with the touch-down hit distance divided by 25, clamped to [0.1, 1]; a hit
        // distance of 10 gives 0.4, 50 gives 1, and 1 gives 0.1.
        float tgt = Mathf.Clamp(hitDistDown / 25f, .1f, 1f);

        if (current.CamType == CameraType.Orthographic)
        {
            ICameraMovementStrategy targetStrategy = CameraMovementHelpers.GetOrthoCameraPanByViewStrategy(stateData, current);
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(targetStrategy);
        }
        else if (current.CamType == CameraType.Perspective)
        {
            // Moves opposite to finger A's movement since the previous frame, times the scale.
            PanByViewCameraMovement move = new PanByViewCameraMovement()
            {
                RightChange = -(touchPosition - lastTouchPosition).x * tgt,
                UpChange = -(touchPosition - lastTouchPosition).y * tgt
            };

            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(move);
        }
    }

    #endregion

    #region Helper

    /// <summary>
    /// Returns the game object holding the ObjectTypeIdentifier found through
    /// GetComponentInAllParents, or null for a null input or no match.
    /// </summary>
    GameObject GetFocusObject(GameObject lookObject)
    {
        if (lookObject != null && lookObject.GetComponentInAllParents<ObjectTypeIdentifier>() != null)
        {
            return lookObject.GetComponentInAllParents<ObjectTypeIdentifier>().gameObject;
        }

        return null;
    }

    /// <summary>
    /// Switches to object camera mode only when the new id resolves to a tracked session object; a
    /// null or unknown id returns to environment mode.
    /// </summary>
    void HandleSelectionChange(Velletra.Comm.Prop.PropertyId newId, Velletra.Comm.Prop.PropertyId oldId)
    {
        if (newId == null)
        {
            CameraModeData.TouchCameraMode.Value = ETouchCameraMode.Environment;
        }
        else if (Singletons.SessionObjectTracker().FindSessionObjectWithId(newId) != null)
        {
            CameraModeData.TouchCameraMode.Value = ETouchCameraMode.Object;
        }
        else
        {
            CameraModeData.TouchCameraMode.Value = ETouchCameraMode.Environment;
        }
    }

    #endregion

}
