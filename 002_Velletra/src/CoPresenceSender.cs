/*
 * Every frame, while the session connection has a local user, builds a CoPresenceLive snapshot of
 * the local participant and hands it to the local comm user. If the spectator camera is following
 * another user, the snapshot carries only that user's id and the controller poses. Otherwise the
 * body, view or head, and controllers come from the desktop spectator camera or the VR eye
 * transform, and controlled-body values from the room system replace them when present. The last
 * snapshot is kept in a field and supplies the velocity and the gradual body turn for the next
 * frame. Building controllers also writes layered transform values into the user's controller
 * property in the room.
 */
using System;
using System.IO;
using Assets.Scripts;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.LiveRoomSystem.Systems;
using UnityEngine;
using UnityEngine.Device;
using Angle = Velletra.Base.Math.Angle;
using Color = UnityEngine.Color;

/// <summary>
/// Handles the send-side updates of co-presence, per participant polling each frame
/// </summary>
public class CoPresenceSender : MonoBehaviour
{
    /// <summary>
    /// When set, each sent snapshot is also appended to coPresenceRecord, which OnApplicationQuit
    /// saves as JSON.
    /// </summary>
    public bool ENABLERECORDING;
    private CoPresenceRecord coPresenceRecord = null;
    /// <summary>
    /// Snapshot from the last frame; BuildCurrentCoPresence reads its body position and heading to
    /// derive velocity and to turn the body gradually.
    /// </summary>
    private CoPresenceLive previous = null;

    /// <summary>
    /// Facing thresholds are how many degrees the camera heading may differ from the body heading
    /// before the body must pivot; 720 is never exceeded, because differences are wrapped into a
    /// 180-degree half range.
    /// </summary>
    public const float FACINGTHRESHOLD_DEGREES = 45.0f;
    public const float FACINGTHRESHOLD_DEGREES_SHOULDERCAM = 45.0f;
    public const float FACINGTHRESHOLD_DEGREES_OVERHEADCAM = 720.0f;
    public const float FACINGTHRESHOLD_DEGREES_WALKING = 0.0f;
    public const float FACINGTHRESHOLD_DEGREES_WALKING_SHOULDERCAM = 0.0f;
    public const float FACINGTHRESHOLD_DEGREES_WALKING_OVERHEADCAM = 0.0f;
    public const float FACINGTHRESHOLD_DEGREES_RUNNING = 0.0f;
    /// <summary>
    /// Used both as the turn rate and as the wrap step of the heading-unwrapping loops, so those
    /// loops depend on it being 360.
    /// </summary>
    public const float REORIENTATIONSPEED_DEGREESPERSECOND = 360.0f;

    /// <summary>
    /// Stays true until a frame where the desktop view is off or the spectator has left the entry
    /// pose below; only SetJustEnteredRoom sets it again.
    /// </summary>
    private bool JustEnteredRoom = true;
    private Vector3 EnteredRoomSpectatorPos = new Vector3(0f, 1f, -1f);
    private Vector3 EnteredRoomSpectatorRot = Vector3.zero;
    /// <summary>
    /// Re-arms the entry-pose check.
    /// </summary>
    public void SetJustEnteredRoom()
    {
        JustEnteredRoom = true;
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        // Nothing is built or sent until the connection exposes a local user object.
        if (ConnectedToSocket())
        {
            var currentCP = new CoPresenceLive();
            CameraFollower follower =
                Singletons.DeviceInitManager().Device.Spectator?.GetComponentInChildren<CameraFollower>();
            // In follow mode the local pose is not built at all, so BodyRoot stays null and
            // desktop controllers resolve to null.
            if (follower != null && follower.IsFollowing.Value &&
                !string.IsNullOrWhiteSpace(follower.FollowingUserId))
            {
                currentCP.FollowingConnectionId = follower.FollowingUserId;
                UpdateCopresenceControllers(currentCP);
            }
            else
            {
                currentCP = BuildCurrentCoPresence(previous);
                var userControlValuesHelper = Singletons.SessionController().RoomSystem?.UserControlValuesHelper;
                if (userControlValuesHelper != null &&
                    userControlValuesHelper.ControlledBody.Value.Error == null)
                {
                    // Controlled-body values from the room system replace the camera-derived body
                    // root, keeping the earlier animation state or falling back to "None".
                    if (userControlValuesHelper.ControlledBody.Value.Value?.startData != null)
                    {
                        var currPos = BaseTransformResolver.ResolveTranslation(
                            userControlValuesHelper.ControlledBody.Value.Value);
                        var currRot = BaseTransformResolver.ResolveEuler(
                            userControlValuesHelper.ControlledBody.Value.Value);
                        currentCP.BodyRoot = new AvatarRootLive()
                        {
                            transform = new AvatarTransformLive(currPos, currRot),
                            animationState = currentCP.BodyRoot?.animationState ?? new AvatarMovementState()
                                { State = "None" }
                        };
                    }
                }

                // The animation state override needs an existing body root and a non-blank state
                // string.
                if (currentCP.BodyRoot != null && userControlValuesHelper != null &&
                    userControlValuesHelper.ControlledAnimationState.Value.Error == null &&
                    !string.IsNullOrWhiteSpace(userControlValuesHelper.ControlledAnimationState.Value.Value))
                {
                    currentCP.BodyRoot.animationState = new AvatarMovementState()
                    {
                        State = userControlValuesHelper.ControlledAnimationState.Value.Value ?? "None"
                    };
                }

                if (userControlValuesHelper != null &&
                    userControlValuesHelper.ControlledHead.Value.Error == null)
                {
                    if (userControlValuesHelper.ControlledHead.Value.Value?.startData != null)
                    {
                        var currHeadPos = BaseTransformResolver.ResolveTranslation(
                            userControlValuesHelper.ControlledHead.Value.Value);
                        // The head takes its position from the controlled head but its rotation
                        // from the controlled body.
                        var currbodyRot = BaseTransformResolver.ResolveEuler(
                            userControlValuesHelper.ControlledBody.Value.Value);
                        currentCP.Head = new AvatarTransformLive(currHeadPos, currbodyRot);
                    }
                }
            }

            // previous refers to the same object as currentCP, so FromConnectionId and Scale set
            // below also end up in it.
            previous = currentCP;
            var spectator = Singletons.DeviceInitManager().Device.Spectator?.transform;

            // The entry flag clears when the desktop view is inactive or the spectator is more
            // than 0.01 away from position (0, 1, -1) or rotation (0, 0, 0).
            if (!Singletons.ActiveCameraTracker().DesktopViewActive.Value ||
                !Velletra.EngineConnector.HelperFunctions.EqualsEpsilon(spectator.position, EnteredRoomSpectatorPos, 0.01f) ||
                !Velletra.EngineConnector.HelperFunctions.EqualsEpsilon(spectator.eulerAngles, EnteredRoomSpectatorRot, 0.01f))
            {
                JustEnteredRoom = false;
            }
            
            currentCP.FromConnectionId = Singletons.SessionController().GetConn()
                ?.LocalCommUser?.Value?.ConnectionId;
            
            // Scale is the camera rig's x scale, or 1 when there is no rig.
            currentCP.Scale = Singletons.CameraRigTransform() == null
                ? 1
                : Singletons.CameraRigTransform().localScale.x;

            var conn = Singletons.SessionController().GetConn();
            if (conn == null)
            {
                return;
            }

            Singletons.SessionController().LocalCommUser.Value?.UpdateLocalUserCopresence(currentCP);
           

            if (ENABLERECORDING)
            {
                // Recording starts lazily with the first snapshot that has user data.
                if (conn.LocalCommUser?.Value.User.UserData != null)
                {
                    coPresenceRecord ??= new CoPresenceRecord();
                    // AppearanceInfo is overwritten every frame with the current avatar selection
                    // and a fixed screen name.
                    coPresenceRecord.AppearanceInfo = new UserProfileInfoLive()
                    {
                        AvatarSelection = conn.LocalCommUser.Value.User.UserData.Value.AvatarSelection,
                        ScreenName = "tmp"
                    }.ToPb();
                    coPresenceRecord.AppendEntry(currentCP);
                }
            }
        }
    }

   /// <summary>
   /// Derives position, heading, view or head, and controllers from the desktop spectator or the VR
   /// eye, then smooths the body heading against the previous snapshot.
   /// </summary>
   private CoPresenceLive BuildCurrentCoPresence(CoPresenceLive previous)
        {
            Vector3 pos = Vector3.zero;
            float headingAngle = 0;
            Transform camera = null;
            Transform eyeTransform = null;
            AvatarMovementState habitatState = null;
            float facingThresholdDegrees = FACINGTHRESHOLD_DEGREES;
            float facingThresholdDegreesWalking = FACINGTHRESHOLD_DEGREES_WALKING;
            float facingThresholdDegreesRunning = FACINGTHRESHOLD_DEGREES_RUNNING;
            bool flying = false;
            Vector3 movementVector = Vector3.zero;

            bool forward = false;
            if (Singletons.ActiveCameraTracker().DesktopViewActive.Value)
            {
                SpectatorStateContainer cameraManager =
                    Singletons.DeviceInitManager().Device.Spectator?.GetComponent<SpectatorStateContainer>();

                // The overhead camera sets no effective standing limit and marks flying, so the
                // heading follows the direction of motion.
                if (cameraManager.CameraManager.Current.CamType == Velletra.EngineConnector.CameraSystem.CameraType.OverHead)
                {
                    facingThresholdDegrees = FACINGTHRESHOLD_DEGREES_OVERHEADCAM;
                    facingThresholdDegreesWalking = 0f;
                    flying = true;
                }
                else if (cameraManager.CameraManager.Current.CamType == Velletra.EngineConnector.CameraSystem.CameraType.ShoulderView)
                {
                    facingThresholdDegrees = FACINGTHRESHOLD_DEGREES;
                    facingThresholdDegreesWalking = 0;
                }
                // The spectator's position is lowered by the default camera height, so the body
                // root sits below the camera.
                pos = cameraManager.localPosition.position - Vector3.up * CameraData.DEFAULT_CAMERAHEIGHT;
                
                camera = cameraManager.mainCamera.transform;
                eyeTransform = null;

                if (previous?.BodyRoot != null)
                {
                    // Velocity is in units per second: moving 0.05 in a 0.0167 s frame gives about
                    // 3 units/s.
                    movementVector = (pos -
                                      TypeConverters.ToVec3(previous.BodyRoot.transform.Position)) *
                                     (1f / Time.deltaTime);
                }

                // Faster than 4 units/s counts as flying, so the heading comes from the direction
                // of motion rather than the camera yaw.
                if (movementVector.magnitude > 4f)
                {
                    flying = true;
                }
                
                if (!flying)
                {
                    headingAngle = cameraManager.localPosition.eulerAngles.y;
                }
                else
                {
                    // Vertical motion is dropped so only horizontal travel steers the heading;
                    // below 0.1 units/s it falls back to the previous heading, then to the camera
                    // yaw.
                    Vector3 sanitizedMovementVector = new Vector3(movementVector.x, 0, movementVector.z);
                    
                    if (sanitizedMovementVector.magnitude > 0.1f)
                    {
                        headingAngle = -Angle.RadiansToDegrees(Float3.CalculateTheta(TypeConverters.ToFloat3(sanitizedMovementVector)));
                    }
                    else if (previous?.BodyRoot != null)
                    {
                        headingAngle = previous.BodyRoot.transform.Rotation.Y;
                    }
                    else
                    {
                        headingAngle = cameraManager.localPosition.eulerAngles.y;
                    }
                }

                // habitatState stays null unless the desktop movement state is Normal or Fly.
                if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.Normal ||
                    UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.Fly)
                {
                    habitatState = new AvatarMovementState() { State = "Fly"};
                }
            }
            else
            {
                camera = null;
                // In VR the body sits under the eye at the rig's floor height, with the eye's yaw
                // as its heading.
                eyeTransform = Singletons.EyePosition();
                
                pos = eyeTransform.position;
                pos.y = Singletons.CameraRigTransform().position.y;
                
                headingAngle = eyeTransform.eulerAngles.y;
                if (previous?.BodyRoot != null)
                {
                    movementVector = (pos -
                                      TypeConverters.ToVec3(previous.BodyRoot.transform.Position)) *
                                     (1f / Time.deltaTime);
                }
            }

            var headingAngleLerped = headingAngle;

            if (previous?.BodyRoot != null )
            {
                var previousRotationAngle = previous.BodyRoot.transform.Rotation.Y;

                // Moves the previous angle into the range within 180 of the heading: previous 350
                // with heading 10 gives 350 > 190, so it becomes -10, a 20-degree difference
                // instead of 340.
                while(previousRotationAngle > headingAngleLerped + 180f)
                    previousRotationAngle -= REORIENTATIONSPEED_DEGREESPERSECOND;
                while(previousRotationAngle < headingAngleLerped - 180f)
                    previousRotationAngle += REORIENTATIONSPEED_DEGREESPERSECOND;
                
                float facingThresh = facingThresholdDegrees;

                // Above 1 unit/s the walking threshold applies, which is 0 in every mode, so a
                // moving body turns fully toward the heading.
                if (movementVector.magnitude > 1f)
                {
                    facingThresh = facingThresholdDegreesWalking;
                }
                else if (movementVector.magnitude > 4f)
                {
                    facingThresh = facingThresholdDegreesRunning;
                }

                float pivotAngle = headingAngle;
                
                // Outside the band the target is the band edge: heading 90, threshold 45, previous
                // 0 gives a pivot of 45. Inside the band the target is the previous angle, so the
                // body holds still.
                if (previousRotationAngle < headingAngle - facingThresh)
                {
                    pivotAngle = headingAngle - facingThresh;
                    // pivot counter-clockwise
                }
                else if (previousRotationAngle > headingAngle + facingThresh)
                {
                    pivotAngle = headingAngle + facingThresh;
                    // pivot clockwise
                }
                else
                {
                    pivotAngle = previousRotationAngle;
                }

                // Turns at most 360 × deltaTime degrees per frame toward the pivot, about 6
                // degrees at 60 fps.
                var rotSpeed = REORIENTATIONSPEED_DEGREESPERSECOND * Time.deltaTime;
                headingAngleLerped = Interp.MovetoDegreesClosest(previousRotationAngle, pivotAngle, rotSpeed);
            }
            
            // Returns an empty snapshot with no body or controllers when there is neither a camera
            // nor an eye transform.
            if (camera == null && eyeTransform == null)
            {
                return new CoPresenceLive() { };
            }

            var copCurrent = new CoPresenceLive();

            // The body root carries only a yaw rotation.
            copCurrent.BodyRoot = new AvatarRootLive(new AvatarTransformLive(TypeConverters.ToFloat3(pos),
                    new Float3(0, headingAngleLerped, 0)),
                habitatState);
            // The desktop path fills View from the camera; the VR path fills Head from the eye.
            // Each branch nulls the other transform, so only one is set.
            if (camera != null)
            {
                Float3 vectorEulerAngles = TypeConverters.ToFloat3(camera.eulerAngles);
                if (forward)
                {
                    vectorEulerAngles = new Float3(0, camera.eulerAngles.y, 0);
                }
                copCurrent.View = new AvatarTransformLive(TypeConverters.ToFloat3(camera.position),
                    vectorEulerAngles);
            }
            if (eyeTransform != null)
            {
                copCurrent.Head = new AvatarTransformLive(TypeConverters.ToFloat3(eyeTransform.position),
                    TypeConverters.ToFloat3(eyeTransform.eulerAngles));
            }

            UpdateCopresenceControllers(copCurrent);

            return copCurrent;
        }

    /// <summary>
    /// Each hand may come back null, for example when no body root exists or the controller is
    /// inactive.
    /// </summary>
    private void UpdateCopresenceControllers(CoPresenceLive cp)
    {
        cp.LeftCtrl = BuildControllerCopresence(cp, Singletons.LeftControllerContext(), true);
        cp.RightCtrl = BuildControllerCopresence(cp, Singletons.RightControllerContext(), false);
    }
    
    /// <summary>
    /// Connected means the connection's local comm user has a User object.
    /// </summary>
    private bool ConnectedToSocket() 
    {
        var sessionUser = Singletons.SessionController().GetConn()?.LocalCommUser?.Value?.User;
        return sessionUser != null;
    }
    
    /// <summary>
    /// On desktop, returns a hand pose estimated from the body root; in VR, returns the tracked
    /// controller pose. The three local layers are cleared on every call, so only layers written
    /// this frame remain.
    /// </summary>
    private AvatarControllerLive BuildControllerCopresence(CoPresenceLive cpl, IContextAccessor controllerContext, bool left)
    {
        ControllerRoot controller = controllerContext?.Get<ControllerRoot>();
        ModeController modeController = controllerContext?.Get<ModeController>();
        
        string id = (Singletons.SessionController().UsersController.LocalUser).Value.User.ConnectionId;
        var controllerName = left ? "leftCtrl" : "rightCtrl";
        // Resolves to a path such as "/users/<id>/leftCtrl".
        PropertyId controllerPropertyId =  new PropertyId($"/users/{id}/{controllerName}");

        var controllerTransform = Singletons.SessionController().RoomSystem.PropertiesRoot
            .SearchForContainer(controllerPropertyId)
            .SearchForTransformProperty(new PropertyId("transform"));

        controllerTransform.ClearValue("localFps");
        controllerTransform.ClearValue("localOverride");
        controllerTransform.ClearValue("localVr");
        
        bool useGlobalMouseController = Singletons.ActiveCameraTracker().DesktopViewActive.Value;

        if (useGlobalMouseController)
        {
            // With a perspective camera, a virtual controller hangs beside and below the camera,
            // pitched down 45 degrees, and is written to the "localFps" layer.
            if (Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value == CameraType.Perspective)
            {
                var refCam = Singletons.DeviceInitManager().Device.Spectator
                    ?.GetComponent<SpectatorStateContainer>().mainCamera.transform;

                if (refCam == null)
                {
                    return null;
                }

                // Offset in camera space: 0.3 to the left or right and 0.3 down.
                var pivPointOffset = new Vector3((left ? -1 : 1) * 0.3f, -.3f, 0.0f);
                var pivPointEulerOffset = new Vector3(-45f, 0, 0);

                var spectatorCtrlPos = TypeConverters.ToFloat3(refCam.position + refCam.TransformDirection(pivPointOffset));
                var spectatorCtrlRot = TypeConverters.ToFloat3(HelperFunctions.TransformRotation(refCam, pivPointEulerOffset));

                var trsSpectatorFreeCam = new TransformSetGeneratorSrt(
                    new VectorGeneratorConst(spectatorCtrlPos.ToFloat4()),
                    new VectorGeneratorConst(spectatorCtrlRot.ToFloat4()),
                    new VectorGeneratorUniform(new ScalarGeneratorConst(1))
                );

                controllerTransform.UpdateValue("localFps", 10, trsSpectatorFreeCam);
            }


            // A hand-overriding transform from the display places the controller at its eye point,
            // facing its look-at point. Generators that are not constant fall back to the origin.
            var autoTurnTransform = Singletons.SessionController().UsersController.LocalUser.Value.display
                ?.RightHandOverridingTransform;
            if (left)
            {
                autoTurnTransform = Singletons.SessionController().UsersController.LocalUser.Value.display
                    ?.LeftHandOverridingTransform;
            }

            if (autoTurnTransform != null)
            {
                var eye = autoTurnTransform.Eye is VectorGeneratorConst eyeConst
                    ? eyeConst.Value.XYZ
                    : Float3.Origin;
                var lookAt = autoTurnTransform.LookAt is VectorGeneratorConst lookAtConst
                    ? lookAtConst.Value.XYZ
                    : Float3.Origin;

                var rot = Quaternion.LookRotation(TypeConverters.ToVec3(Float3.FromTo(eye, lookAt)), Vector3.up);

                var trsOverride = new TransformSetGeneratorSrt(
                    new VectorGeneratorConst(eye.ToFloat4()),
                    new VectorGeneratorConst(TypeConverters.ToFloat4(rot.eulerAngles)),
                    new VectorGeneratorUniform(new ScalarGeneratorConst(1))
                );

                controllerTransform.UpdateValue("localOverride", 5, trsOverride);
            }

            var mouseDown = false;
            // mouseDown is read only when a screen context exists; otherwise it stays false.
            if (Singletons.ScreenContext() != null)
            {
                mouseDown = (Singletons.DesktopUIPointerContext().Get<ModeInteractor>()
                                 .MouseDown ||
                             Singletons.DesktopScenePointerContext().Get<ModeInteractor>().MouseDown);
            }
        
            var scenePointer = Singletons.DesktopScenePointerContext()?.Get<ModeController>()?.CurrentMode as PointingMode;
            // Only the hand matching PointerHandedness (true meaning left) shows a pointer or a
            // beam, and a beam also needs a length above 0.01.
            bool pointerActive = UserSettings.Instance.PointerHandedness.Value == left & mouseDown;
            bool beamActive = UserSettings.Instance.PointerHandedness.Value == left && scenePointer != null && scenePointer.BeamEnabled.Value && scenePointer.BeamLength > 0.01f;
            // The sent desktop controller pose always comes from the body-relative estimate, not
            // from the layers written above.
            var mouseControllerTransform = BuildActiveMouseControllerTransform(cpl, pointerActive || beamActive, left);

            if (beamActive && mouseControllerTransform != null)
            {
                mouseControllerTransform.beamTarget = TypeConverters.ToFloat3(scenePointer.HitPos);
            }
            return mouseControllerTransform;
        }
        
        // In VR a missing or inactive controller yields null for that hand.
        if (controller == null || !controller.isActiveAndEnabled)
        {
            return null;
        }
        
        // Uses the tracked controller's world pose and adds a beam target when its pointing mode
        // has a beam enabled.
        var trsRollKeyboardMouse = new AvatarControllerLive(new AvatarTransformLive(
            TypeConverters.ToFloat3(controller.transform.position), 
            TypeConverters.ToFloat3(controller.transform.eulerAngles)),
            null);

        PointingMode modeCtrl = modeController?.CurrentMode as PointingMode;
        if (modeCtrl != null && modeCtrl.BeamEnabled.Value)
        {
            trsRollKeyboardMouse.beamTarget = TypeConverters.ToFloat3(modeCtrl.HitPos);
        }

        var trsKeyboardMouse = new TransformSetGeneratorSrt(
            new VectorGeneratorConst(TypeConverters.ToFloat4(controller.transform.position)),
            new VectorGeneratorConst(TypeConverters.ToFloat4(controller.transform.eulerAngles)),
            new VectorGeneratorUniform(new ScalarGeneratorConst(1))
        );
        // Mirrors the same pose into the "localVr" layer.
        controllerTransform.UpdateValue("localVr", 12, trsKeyboardMouse);
        
        return trsRollKeyboardMouse;
    }
    
    /// <summary>
    /// Hand position is the body position plus the body rotation applied to (±0.3, 1.4, 0.2) ×
    /// avatar BodyScale, which defaults to 1. With body at the origin, yaw 90 and the right hand,
    /// this gives (0.2, 1.4, -0.3).
    /// </summary>
    private AvatarControllerLive BuildActiveMouseControllerTransform(CoPresenceLive cpl, bool mouseDown, bool left)
    {
        // No body root, as in follow mode, means no desktop hand pose.
        if (cpl.BodyRoot == null)
        {
            return null;
        }
        var avatarScale = Singletons.SessionController().UsersController.LocalUser.Value?.User?.User?.UserData?.Value?.AvatarSelection?.BodyScale ?? 1f;
        var handOffset = new Vector3(((left) ? -.3f : .3f)  * avatarScale, 1.4f * avatarScale, .2f * avatarScale);
        var headRotationMatrix = Matrix4x4.Rotate(Quaternion.Euler(TypeConverters.ToVec3(cpl.BodyRoot.transform.Rotation))); // just Y rotation

        var handOffsetDelta = headRotationMatrix.MultiplyVector(handOffset);
        
        var transform = new AvatarTransformLive(TypeConverters.ToFloat3(handOffsetDelta + TypeConverters.ToVec3(cpl.BodyRoot.transform.Position)),
            cpl.BodyRoot.transform.Rotation);

        return new AvatarControllerLive(transform, null);
    }
    
    private void OnApplicationQuit()
    {
        // A file is written only if recording produced a record.
        if (coPresenceRecord != null)
        {
            CoPresenceRecordSerializer.SaveToFile(coPresenceRecord, Path.Combine(CollabPaths.ContentPath, "copresenceRecord.json"));
        }
    }
}
