/*
 * Turns keyboard, mouse-button, drag and scroll input into camera movement strategies that it adds
 * to and removes from the spectator's camera manager. Key presses in ReceiveInteractionBegin
 * create one held pan strategy per direction and store it in a slot, and ReceiveInteractionEnd
 * removes it again; releases can also start a zoom-to-point or a coasting rotation. ReceiveChange
 * handles each drag or scroll event by adding a new strategy chosen from the button, the modifier
 * keys and the current camera type. One focus animation is tracked in objFocusLerp and is cleared
 * through StopObjectLerp before most other movement, so this receiver keeps at most one registered
 * at a time.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using UnityEngine;

public class CameraMovementInputReceiver : IInputReceiver
{
    /// <summary>
    /// Both speeds are read from user settings on every access, so a settings change reaches the
    /// next strategy created without rebuilding the receiver.
    /// </summary>
    float cameraSpeed => UserSettings.Instance.MovementSpeed.Value;
    float scrollSpeed => UserSettings.Instance.ShiftDownSpeed.Value;

    /// <summary>
    /// Any camera type other than Perspective and the two third-person types counts as orthographic
    /// here, so a CameraType value not named in these checks takes the ortho branches. Each of
    /// these properties reads the global data container again on every use.
    /// </summary>
    bool isOrtho => Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.Perspective &&
                    Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonRPG &&
                    Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonShooter;

    bool isFps => Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value == CameraType.Perspective;
    /// <summary>
    /// Editor view depends on the desktop movement setting, not on the camera type; it gates
    /// middle-mouse pan and dolly and the scroll behaviour for non-ortho cameras.
    /// </summary>
    bool isEditorView => UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.Fly || UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.FlatMovement;

    bool isThirdPerson => Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value == CameraType.ThirdPersonRPG ||
                          Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value == CameraType.ThirdPersonShooter;

    /// <summary>
    /// The two shift keys are tracked separately, so releasing one while the other is still held
    /// only clears its own flag.
    /// </summary>
    ISetting<bool> leftShiftDown = new Setting<bool>(false);
    ISetting<bool> rightShiftDown = new Setting<bool>(false);

    IReadonlySetting<bool> shiftDown;

    /// <summary>
    /// A non-null slot means its pan strategy is registered with the camera manager; the null check
    /// in ReceiveInteractionBegin stops a second strategy being added for a direction that is
    /// already moving.
    /// </summary>
    ICameraMovementStrategy forwardCameraVel;
    ICameraMovementStrategy leftCameraVel;
    ICameraMovementStrategy rightCameraVel;
    ICameraMovementStrategy backCameraVel;
    ICameraMovementStrategy upCameraVel;
    ICameraMovementStrategy downCameraVel;
    /// <summary>
    /// Holds the current focus or zoom animation so StopObjectLerp can remove it before another
    /// movement starts.
    /// </summary>
    ICameraMovementStrategy objFocusLerp;

    /// <summary>
    /// Kept so the next right-mouse press can remove the coasting rotation started by the previous
    /// mouse release.
    /// </summary>
    RotateContinuouslyDampenedAroundEyeCameraMovement coastCamera;

    /// <summary>
    /// Drag scale for middle-mouse panning, set on each mouse press to twice the hit distance
    /// clamped to 1..100: a hit 3 units away gives 6, a hit 80 away gives 100, a hit at 0 gives 1.
    /// </summary>
    float mouseHitDist = 0;

    /// <summary>
    /// Records whether the middle-mouse drag moved noticeably, so an Alt+middle click with no
    /// movement can zoom to the point on release.
    /// </summary>
    bool middleMouseMoved;

    public CameraMovementInputReceiver()
    {
        // The combined setting is what every pan strategy receives, so shift held on either side
        // reaches the movement without the strategies being recreated.
        shiftDown = leftShiftDown.OrSetting(rightShiftDown);
    }

    CameraType camType => Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value;

    public void ReceivePointing(IContextAccessor c, PointingState state)
    {
        // Pointer movement without a button press causes no camera movement.
        return;
    }

    public bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)// can only hotkeys in room
    {
        // Camera hotkeys are refused outside a room and while following another user, detected as
        // a non-empty follow id.
        var hasFollowTarget = !string.IsNullOrEmpty(Singletons.DeviceInitManager().Device.Spectator.CameraFollower.FollowingUserId);

        return Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom && !hasFollowTarget;

    }

    public void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Shift flags are updated before any strategy is built in this call, so a pan created
        // alongside them already reads the new shift state.
        if (button.Button.IsKey(KeyCode.LeftShift)) leftShiftDown.Value = true;
        if (button.Button.IsKey(KeyCode.RightShift)) rightShiftDown.Value = true;

        var velocityMultiplier = 1f;

        // Holding Alt slows key pans to a tenth: with a movement speed of 5 the pan gets 0.5.
        if (state.AltDown)
        {
            velocityMultiplier = 0.1f;
        }

        var device = Singletons.DeviceInitManager().Device;

        // A right press cancels any focus animation and the coasting rotation left from the
        // previous release before a new drag begins.
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse))
        {
            StopObjectLerp();

            device.Spectator.CameraManager.RemoveStrategy(coastCamera);
            mouseHitDist = Mathf.Clamp(state.HitDistance * 2, 1, 100);
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.LeftMouse))
        {
            mouseHitDist = Mathf.Clamp(state.HitDistance * 2, 1, 100);
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MiddleMouse))
        {
            middleMouseMoved = false;
            mouseHitDist = Mathf.Clamp(state.HitDistance * 2, 1, 100);
        }

        // The speed is multiplied once at creation, so changing the setting or Alt while the key
        // is held has no effect until the key is pressed again.
        if (forwardCameraVel == null)
        {
            if (button.Button.IsKey(KeyCode.W) || button.Button.IsKey(KeyCode.UpArrow))
            {
                // In ortho views W/S pass the speed in the third value and E/Q in the first, the
                // reverse of the other views, so those key pairs swap roles; A/D use the second
                // value in both.
                if (!isOrtho)
                {
                    forwardCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, cameraSpeed * velocityMultiplier, 0, 0, shiftDown);
                }
                else
                {
                    forwardCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0, 0, cameraSpeed * velocityMultiplier, shiftDown);
                }
                device.Spectator.CameraManager.AddStrategy(forwardCameraVel);
                // Starting any key pan removes a running focus animation so the two do not move
                // the camera at once.
                StopObjectLerp();
            }
        }

        if (leftCameraVel == null)
        {
            if (button.Button.IsKey(KeyCode.A) || button.Button.IsKey(KeyCode.LeftArrow))
            {
                leftCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0, -cameraSpeed * velocityMultiplier, 0, shiftDown);
                device.Spectator.CameraManager.AddStrategy(leftCameraVel);
                StopObjectLerp();
            }
        }

        if (backCameraVel == null)
        {
            if (button.Button.IsKey(KeyCode.S) || button.Button.IsKey(KeyCode.DownArrow))
            {
                if (!isOrtho)
                {
                    backCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, -cameraSpeed * velocityMultiplier, 0, 0, shiftDown);
                }
                else
                {
                    backCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0, 0, -cameraSpeed * velocityMultiplier, shiftDown);
                }
                device.Spectator.CameraManager.AddStrategy(backCameraVel);
                StopObjectLerp();
            }
        }

        if (rightCameraVel == null)
        {
            if (button.Button.IsKey(KeyCode.D) || button.Button.IsKey(KeyCode.RightArrow))
            {
                rightCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0, cameraSpeed * velocityMultiplier, 0, shiftDown);
                device.Spectator.CameraManager.AddStrategy(rightCameraVel);
                StopObjectLerp();
            }
        }

        if (upCameraVel == null)
        {
            if (button.Button.IsKey(KeyCode.E) || button.Button.IsKey(KeyCode.Space))
            {
                if (!isOrtho)
                {
                    upCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0, 0, cameraSpeed * velocityMultiplier, shiftDown);
                }
                else
                {
                    upCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, cameraSpeed * velocityMultiplier, 0, 0, shiftDown);
                }
                device.Spectator.CameraManager.AddStrategy(upCameraVel);
                StopObjectLerp();
            }
        }

        if (downCameraVel == null)
        {
            if (button.Button.IsKey(KeyCode.Q))
            {
                if (!isOrtho)
                {
                    downCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0, 0, -cameraSpeed * velocityMultiplier, shiftDown);
                }
                else
                {
                    downCameraVel = CameraMovementHelpers.GetPanCameraMovementBehavior(true, -cameraSpeed * velocityMultiplier, 0, 0, shiftDown);
                }
                device.Spectator.CameraManager.AddStrategy(downCameraVel);
                StopObjectLerp();
            }
        }

        // F, a one-finger double tap or a left double click picks a focus action in priority
        // order: follow a remote avatar that was hit, focus a tagged or selected object, frame the
        // selection bounds, or look at the raw hit point.
        if (button.Button.IsKey(KeyCode.F) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerDoubleTap) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.LeftDoubleClick))
        {
            var objHit = GetFocusObject(state.ObjectRaycastedTo, c);

            var cameraDm = device.Spectator.CameraManager;

            //single finger double tap on avatar follows them (on mobile) 
            var followConId = state.ObjectRaycastedTo?.GetComponentInAllParents<AvatarDisplay>()?.User?.User?.ConnectionId;

            var selectionBounds =
                SelectionHelpers.GetSelectionBounds(ContextHelpers.ControllerDataContainer(c).Get<SelectionData>()
                    .SelectedObject.Value);

            // When the hit avatar is the local user, none of the later else-if branches run, so
            // the press does nothing rather than falling back to object focus.
            if (followConId != null)
            {
                //prevents us from following ourselves
                if (!state.ObjectRaycastedTo.GetComponentInAllParents<AvatarDisplay>().User.IsLocalUser)
                {
                    device.Spectator.CameraFollower.ReceiveConnectionIdToFollow(followConId);
                    return;
                }
            }
            else if (objHit != null)
            {
                // Only focus actions after the avatar check cancel the previous animation, so
                // following an avatar leaves any running focus animation in place.
                StopObjectLerp();

                objFocusLerp = CameraMovementHelpers.FocusOnObjectIntersectionStrategy(objHit, state.HitPos);

                cameraDm.AddStrategy(objFocusLerp);
                return;
            }
            else if (selectionBounds.HasValue)
            {
                StopObjectLerp();

                objFocusLerp =
                    CameraMovementHelpers.FocusOnBoundsStrategy(selectionBounds.Value);

                cameraDm.AddStrategy(objFocusLerp);

                return;
            }
            else if (state.ObjectRaycastedTo != null)
            {
                StopObjectLerp();

                // The new eye sits 2 units back from the hit point along the view line: eye
                // (0,0,0) and hit (0,0,10) give dir (0,0,1) and target eye (0,0,8), turned over
                // one second.
                var dir = Float3.FromTo(cameraDm.Current.EyePosition, state.HitPos.ToFloat3()).Normalize();

                if (camType == CameraType.Perspective || camType == CameraType.ThirdPersonRPG ||
                    camType == CameraType.ThirdPersonShooter)
                {
                    objFocusLerp = new SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement()
                    {
                        TargetFocus = state.HitPos.ToFloat3(),
                        TargetEye = state.HitPos.ToFloat3() - dir * 2f,
                        TotalTime = 1f
                    };
                }
                else
                {
                    // Ortho cameras instead slide to centre on the hit position over one second.
                    objFocusLerp = new OrthoSmoothedFocusOnObjectCameraMovement()
                    {
                        TargetPosition = state.HitPos.ToFloat3(),
                        TotalTime = 1f
                    };
                }

                cameraDm.AddStrategy(objFocusLerp);
            }
        }
    }

    public void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Shift flags are cleared first, matching the order used on press.
        if (button.Button.IsKey(KeyCode.LeftShift)) leftShiftDown.Value = false;
        if (button.Button.IsKey(KeyCode.RightShift)) rightShiftDown.Value = false;

        var device = Singletons.DeviceInitManager().Device;

        // Releasing a key clears its slot so the next press builds a fresh strategy with current
        // speed and Alt state; W and Up Arrow share a slot, so releasing either stops that
        // direction even if the other is still down.
        if (button.Button.IsKey(KeyCode.W) || button.Button.IsKey(KeyCode.UpArrow))
        {
            device.Spectator.CameraManager.RemoveStrategy(forwardCameraVel);
            forwardCameraVel = null;
        }

        if (button.Button.IsKey(KeyCode.A) || button.Button.IsKey(KeyCode.LeftArrow))
        {
            device.Spectator.CameraManager.RemoveStrategy(leftCameraVel);
            leftCameraVel = null;
        }

        if (button.Button.IsKey(KeyCode.S) || button.Button.IsKey(KeyCode.DownArrow))
        {
            device.Spectator.CameraManager.RemoveStrategy(backCameraVel);
            backCameraVel = null;
        }

        if (button.Button.IsKey(KeyCode.D) || button.Button.IsKey(KeyCode.RightArrow))
        {
            device.Spectator.CameraManager.RemoveStrategy(rightCameraVel);
            rightCameraVel = null;
        }

        if (button.Button.IsKey(KeyCode.E) || button.Button.IsKey(KeyCode.Space))
        {
            device.Spectator.CameraManager.RemoveStrategy(upCameraVel);
            upCameraVel = null;
        }

        if (button.Button.IsKey(KeyCode.Q))
        {
            device.Spectator.CameraManager.RemoveStrategy(downCameraVel);
            downCameraVel = null;
        }

        // Alt plus a middle click without dragging zooms toward the hit point over two seconds,
        // keeping the current forward direction and distance; hits at 1000 units or farther are
        // ignored.
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MiddleMouse) && state.AltDown && !middleMouseMoved)
        {
            var currentCam = device.Spectator.CameraManager.Current;

            if (state.HitDistance < 1000)
            {
                StopObjectLerp();
                
                objFocusLerp = new SmoothedZoomToLookAtCameraMovement()
                {
                    LookAtPoint = state.HitPos.ToFloat3(),
                    LookAtDirection = currentCam.Forward,
                    LookDistance = currentCam.Distance,
                    TotalTime = 2f
                };

                device.Spectator.CameraManager.AddStrategy(objFocusLerp);
            }
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse) ||
            button.Button.IsKey(ButtonPressIdentifier.PressableButtons.LeftMouse))
        {
            // Without Alt, releasing a left or right drag starts coasting: angular speed is the
            // change from four frames ago to now over the elapsed time, e.g. azimuth 0.50 then
            // 0.46 over 0.1 s gives (0.50−0.46)/0.1 = 0.4 rad/s, then damped at 10 for azimuth and
            // 20 for incline.
            if (!state.AltDown)
            {
                StopObjectLerp();

                var pastMotion = device.Spectator.CameraManager.GetCameraDataFromNFramesAgo(4);
                var presentMotion = device.Spectator.CameraManager.GetCameraDataFromNFramesAgo(0);

                coastCamera = new RotateContinuouslyDampenedAroundEyeCameraMovement()
                {
                    DampeningAzimuth = 10,
                    DampeningIncline = 20,
                    AzimuthRadiansPerSecond = ((pastMotion.Camera.AzimuthRadians - presentMotion.Camera.AzimuthRadians) / (float)(presentMotion.Time - pastMotion.Time)),
                    InclineRadiansPerSecond = ((pastMotion.Camera.InclineRadians - presentMotion.Camera.InclineRadians) / (float)(presentMotion.Time - pastMotion.Time))
                };

                device.Spectator.CameraManager.AddStrategy(coastCamera);

            }
        }
    }

    /// <summary>
    /// Drag and scroll changes are accepted only for the mouse buttons and the scroll wheel, and
    /// never while following another user.
    /// </summary>
    public bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        var hasFollowTarget = !string.IsNullOrEmpty(Singletons.DeviceInitManager().Device.Spectator.CameraFollower.FollowingUserId);

        if (hasFollowTarget) return false;

        return button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse) ||
               button.Button.IsKey(ButtonPressIdentifier.PressableButtons.LeftMouse) ||
               button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MiddleMouse) ||
               button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll) ||
               (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.LeftMouse) && state.AltDown);
    }

    public void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Drag rotations use 5 degrees per unit of change times this quarter, so a change of 4
        // turns the camera 5 degrees, about 0.087 radians.
        float velocityMultiplier = 1f/4f;

        float arbitraryMagicCursorControlNumber = 1f;
        var camData = Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current;
        var currentCamera = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera;
        // Drags read the per-event Change, while scroll reads NewAxis.y.
        var axisInput = button.StateData as AxisStateData;

        // The drag delta is scaled by 10 and mapped to viewport coordinates; only the editor-view
        // middle-mouse pan uses the result.
        var viewport = currentCamera.ScreenToViewportPoint(new Vector3(axisInput.Change.x, axisInput.Change.y, 0) * 10);

        var device = Singletons.DeviceInitManager().Device;

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.LeftMouse))
        {
            // Inside this branch isOrtho is already true, so the incline ternary always yields 0
            // and Alt+Ctrl in ortho orbits only around the vertical axis.
            if (state.AltDown && state.CtrlDown && isOrtho)
            {
                var strat = new RotateAroundFocusCameraMovement()
                {
                    AzimuthRadians = -axisInput.Change.x * Angle.DegreesToRadians(5) * velocityMultiplier,
                    InclineRadians = isOrtho ? 0 : -axisInput.Change.y * Angle.DegreesToRadians(5) * velocityMultiplier,
                };
                device.Spectator.CameraManager.AddStrategy(strat);
            }
            else if (state.AltDown && !isOrtho && !isThirdPerson)
            {
                StopObjectLerp();

                var strat = new RotateAroundFocusCameraMovement()
                {
                    AzimuthRadians = -axisInput.Change.x * Angle.DegreesToRadians(5) * velocityMultiplier,
                    InclineRadians = -axisInput.Change.y * Angle.DegreesToRadians(5) * velocityMultiplier,
                };
                device.Spectator.CameraManager.AddStrategy(strat);
            }
            else if (!state.CtrlDown || state.AltDown && isOrtho)
            {
                if (isOrtho)
                {
                    // Both Alt cases add the same ortho pan, so Alt does not change left-drag
                    // panning in ortho views.
                    if (state.AltDown)
                    {
                        device.Spectator.CameraManager.AddStrategy(CameraMovementHelpers.GetOrthoCameraPanByViewStrategy(axisInput, camData));
                    }
                    else
                    {
                        device.Spectator.CameraManager.AddStrategy(CameraMovementHelpers.GetOrthoCameraPanByViewStrategy(axisInput, camData));
                    }
                }
                else
                {
                    var strat = new RotateAroundEyeCameraMovement()
                    {
                        AzimuthRadians = axisInput.Change.x * Angle.DegreesToRadians(5) * velocityMultiplier,
                        InclineRadians = axisInput.Change.y * Angle.DegreesToRadians(5) * velocityMultiplier,
                    };

                    device.Spectator.CameraManager.AddStrategy(strat);
                }
            }

            // The strategies added above are not stored in objFocusLerp, so this call only removes
            // an earlier focus animation.
            StopObjectLerp();
        }
        else if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse))
        {
            // Right drag in ortho: Alt zooms by DeltaMultiplier = (dx+dy)×-5, so dx 0.2 and dy 0.1
            // give -1.5; without Ctrl it pans.
            if (isOrtho)
            {
                if (state.AltDown)
                {
                    // dolly for ortho should be zoom.  
                    var strat = new OrthoDollyMultiplyDistanceCameraMovement()
                    {
                        DeltaMultiplier = (axisInput.Change.x + axisInput.Change.y) * -5
                    };
                    device.Spectator.CameraManager.AddStrategy(strat);
                }
                else if (!state.CtrlDown)
                {
                    device.Spectator.CameraManager.AddStrategy(CameraMovementHelpers.GetOrthoCameraPanByViewStrategy(axisInput, camData));
                }
            }

            // This check runs only outside ortho views, so ortho right-drag adds just the ortho
            // strategy above.
            else if (state.AltDown && !isThirdPerson)
            {
                var strat = new DollyMultiplyDistanceCameraMovement
                {
                    DeltaMultiplier = (axisInput.Change.x + axisInput.Change.y) * -5
                };

                device.Spectator.CameraManager.AddStrategy(strat);
            }
            else if (!state.CtrlDown)
            {
                var strat = new RotateAroundEyeCameraMovement()
                {
                    AzimuthRadians = axisInput.Change.x * Angle.DegreesToRadians(5) * velocityMultiplier,
                    InclineRadians = axisInput.Change.y * Angle.DegreesToRadians(5) * velocityMultiplier,
                };

                device.Spectator.CameraManager.AddStrategy(strat);
            }

            StopObjectLerp();
        }
        else if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MiddleMouse))
        {
            // A squared length above 0.001 means a movement larger than about 0.032 marks the drag
            // as moved and so blocks the zoom-to-point on release.
            if (axisInput.Change.sqrMagnitude > 0.001f)
            {
                middleMouseMoved = true;
            }

            StopObjectLerp();

            // Ortho middle drags always pan; in other views they work only in editor view, where
            // Alt dollies and no modifier pans.
            if (isOrtho)
            {
                device.Spectator.CameraManager.AddStrategy(CameraMovementHelpers.GetOrthoCameraPanByViewStrategy(axisInput, camData));
            }
            else if (state.AltDown && isEditorView)
            {
                var dollyByView = new DollyMultiplyDistanceCameraMovement()
                {
                    DeltaMultiplier = (axisInput.Change.x + axisInput.Change.y) * -5
                };

                device.Spectator.CameraManager.AddStrategy(dollyByView);

            }
            else if (isEditorView)
            {
                // The pan scales with the depth recorded on press and the aspect ratio: viewport x
                // 0.01, aspect 1.5 and mouseHitDist 10 give RightChange -0.15.
                var panByView = new PanByViewCameraMovementNoTimestep()
                {
                    RightChange = -viewport.x * currentCamera.aspect * mouseHitDist * arbitraryMagicCursorControlNumber,
                    UpChange = -viewport.y * (mouseHitDist) * arbitraryMagicCursorControlNumber
                };

                device.Spectator.CameraManager.AddStrategy(panByView);
            }
        }
        else if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll))
        {
            StopObjectLerp();

            if (isOrtho)
            {
                // Scroll in ortho scales the ortho height by 2^(y×0.1) and passes the difference:
                // height 10 with y 10 doubles it for a delta of +10, and y −10 halves it for a
                // delta of −5.
                var df = new OrthoDollyByDistanceMovementStrategy()
                {
                    DeltaDistance = -camData.OrthoHeight + camData.OrthoHeight * Mathf.Pow(2, (axisInput.NewAxis.y *0.1f))
                };

                device.Spectator.CameraManager.AddStrategy(df);
            }
            else if (isEditorView)
            {
                // In editor view Alt+scroll zooms distance the same way, while plain scroll moves
                // the camera by -y×scrollSpeed through a pan strategy that shares shiftDown.
                if (state.AltDown)
                {
                    var df = new DollyByDistanceCameraMovement()
                    {
                        DeltaDistance = -camData.Distance + camData.Distance * Mathf.Pow(2, (axisInput.NewAxis.y *0.1f))
                    };

                    device.Spectator.CameraManager.AddStrategy((ICameraMovementStrategy) df);
                }
                else
                {
                    var strat = CameraMovementHelpers.GetPanCameraMovementBehavior(false, -axisInput.NewAxis.y * scrollSpeed, 0, 0, shiftDown);
                    device.Spectator.CameraManager.AddStrategy(strat);
                }
            }
            else if (!isFps)
            {
                var strat = new DollyByOffsetThirdPersonCameraMovement()
                {
                    Multiplier = Mathf.Pow(2, (axisInput.NewAxis.y * 0.1f))
                };

                device.Spectator.CameraManager.AddStrategy(strat);
            }
        }
    }

    /// <summary>
    /// Prefers the nearest tagged object in the hit object's parent chain and otherwise falls back
    /// to the single selected object, which may also be null.
    /// </summary>
    GameObject GetFocusObject(GameObject lookObject, IContextAccessor c)
    {
        var obj = lookObject?.GetComponentInAllParents<ObjectTypeIdentifier>()?.gameObject;

        if (obj != null)
        {
            return obj;
        }

        return SelectionHelpers.GetSelectionSingularObject(ContextHelpers.ControllerDataContainer(c)
            .Get<SelectionData>().SelectedObject.Value);
    }

    /// <summary>
    /// Removes the tracked focus animation if one exists and always resets the field, so calling it
    /// with nothing running only clears the reference.
    /// </summary>
    void StopObjectLerp()
    {
        if (objFocusLerp != null)
        {
            var c = Singletons.DeviceInitManager().Device.Spectator.CameraManager;
            c.RemoveStrategy(objFocusLerp);
        }
        objFocusLerp = null;
    }
}
