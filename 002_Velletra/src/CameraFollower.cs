/*
 * Makes the spectator camera track another session user's viewpoint. ReceiveConnectionIdToFollow
 * resolves the user, publishes the followed connection id in SpectatorCameraData, primes one of
 * two smoothing strategies (orthographic or perspective) and registers it with the camera manager.
 * While IsFollowing is set, Update writes the user's latest view or head pose into the targets of
 * both strategies every frame. StopFollowing undoes these steps: it unsubscribes from UserExited,
 * clears the shared id and the flag, halts and removes both strategies and restores the camera
 * type. LookAtUserFromConnectionId is a separate one-shot move that turns toward a user without
 * following.
 */
using Assets.Scripts;
using Velletra.Base.Math;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using System.Linq;
using UnityEngine;
using Velletra.Base.Settings;

public class CameraFollower : MonoBehaviour {

    // where the user is following
    SessionUserWrapper userToFollow;

    /// <summary>
    /// Both rates are copied into the strategies' InterpRate...PerSecond properties each time a
    /// follow starts, so a change here only affects later follows.
    /// </summary>
    float focusInterpRate = 0.01f;
    float eyeInterpRate = 0.01f;

    public Velletra.Base.Settings.ISetting<bool> IsFollowing = new Velletra.Base.Settings.Setting<bool>(false);

    float timeOfLastCoPresence;

    /// <summary>
    /// Both strategy instances are created once and reused for every follow; they are detached
    /// through their Continue flags and RemoveStrategy rather than being recreated.
    /// </summary>
    SmoothedQlerpFollowCamera followCameraMovementStrategy = 
        new SmoothedQlerpFollowCamera();

    SmoothedLerpOrthoFollowCamera followCameraOrthoStrategy =
        new SmoothedLerpOrthoFollowCamera();

    public string FollowingUserId = "";

    CameraDataManager camDataManager => Singletons
        .DeviceInitManager().Device.Spectator.CameraManager;

    

    public void ReceiveConnectionIdToFollow(string connectionId)
    {
        // Stopping first clears the previous target's UserExited handler and registered strategy,
        // so switching targets never leaves the old ones attached.
        StopFollowing();
        Singletons.GlobalDataContainer().Get<SpectatorCameraData>().ConnectionIdToFollow.Value = connectionId;

        userToFollow = Singletons.SessionController().UsersController.FindUserByConnectionId(connectionId);
        // A connection id that resolves to no user leaves nothing to follow, so the shared follow
        // id is cleared again.
        if (userToFollow == null)
        {
            Singletons.GlobalDataContainer().Get<SpectatorCameraData>().ConnectionIdToFollow.Value = "";
            return;
        }
        // StopFollowing later uses this id to look the user up again and unsubscribe.
        FollowingUserId = userToFollow.User.ConnectionId;

        if (userToFollow?.display != null)
            userToFollow.display.gameObject.GetComponentInChildren<AvatarTransparencyController>().IsLeadingYou = true;


        IsFollowing.Value = true;

        followCameraMovementStrategy.Continue = true;

        followCameraMovementStrategy.InterpRateFocusPerSecond = focusInterpRate;
        followCameraMovementStrategy.InterpRateEyePerSecond = eyeInterpRate;

        followCameraOrthoStrategy.Continue = true;
        followCameraOrthoStrategy.InterpRateFocusPerSecond = focusInterpRate;

        //There are 2 strats to chose from
        if (Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.CamType == Velletra.EngineConnector.CameraSystem.CameraType.Orthographic)
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(followCameraOrthoStrategy);

        else
            Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(followCameraMovementStrategy);

        // Following ends on its own when this user exits; StopFollowing removes this handler
        // again.
        userToFollow.UserExited += StopFollowing;

        Velletra.UI.Content.DialogHelper.Create.StopFollowing(Singletons.ScreenContextAccessor, "stopFollowing");
    }

    public void LookAtUserFromConnectionId(string connectionId)
    {
        var user = Singletons.SessionController().UsersController.FindUserByConnectionId(connectionId);

        //UR STOP TRYING TO LOOK AT A CLOSED USERS CAMERA
        if (user == null)
        {
            StopFollowing();
            return;
        }

        Float3 focusPos;

        var copresence = user.User.LatestCoPresence.Value;
        // The focus is the body root's transform position, else the head, else the view. With none
        // of these, the first stream surface is used. With no surface either, the method returns
        // without adding any strategy.
        if (copresence?.BodyRoot != null || copresence?.Head != null || copresence?.View != null)
            focusPos = copresence.BodyRoot?.transform?.Position ?? copresence.Head?.Position ?? copresence.View.Position;
        
        else if (user.StreamSurfaces.HasValue().Value)
            focusPos = user.StreamSurfaces.First().transform.position.ToFloat3();
        
        else return;

        if (camDataManager.Current.CamType == Velletra.EngineConnector.CameraSystem.CameraType.Orthographic)
        {
            var strat = new OrthoSmoothedFocusOnObjectCameraMovement()
            {
                TargetPosition = focusPos,
                TotalTime = 1f,
            };

            camDataManager.AddStrategy(strat);

        }
        else {

            // TargetEye is the current eye position, so the camera stays where it is and only
            // turns toward the user.
            var strat = new SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement()
            {
                TargetFocus = focusPos,
                TargetEye = camDataManager.Current.EyePosition,
                TotalTime = 1f,
            };

            camDataManager.AddStrategy(strat);
        }

        

    }

    void Update()
    {
        // A follow whose user reference is null is ended here, before the flag check below can
        // return.
        if (IsFollowing.Value)
            if (userToFollow == null) //if the use leaves the room
                StopFollowing();

        if (!IsFollowing.Value)
            return;

        var c = userToFollow.User.LatestCoPresence.Value;
        if (c == null)
            return;

        // The view pose is preferred over the head pose.
        var p = c.View ?? c.Head;
        if (p != null)
        {
            // The Euler angles are taken as degrees, converted to radians and composed in YXZ
            // order; column c of the rotation matrix serves as the forward direction.
            var eulers = p.Rotation.ToVec3();

            var forward = Matrix34.Rotation(RotationOrderEnum.YXZ,
                Angle.DegreesToRadians(eulers.x),
                Angle.DegreesToRadians(eulers.y),
                Angle.DegreesToRadians(eulers.z)).c;

            var targetFoc = Float3.ZAxis;

            var targetEye = Float3.Origin;
            targetEye = p.Position;

            // For a perspective camera, the eye sits at the pose and the focus lies one forward
            // step ahead of it. For an orthographic camera, the focus is the pose position itself.
            if (!HelperFunctions.IsOrthoCamera(Singletons.GlobalDataContainer().Get<CameraBehaviorData>()))
                targetFoc = p.Position + forward;
            else
                targetFoc = p.Position;

            followCameraMovementStrategy.TargetEye = targetEye;
            followCameraMovementStrategy.TargetFocus = targetFoc;

            // Both strategies are updated whichever one is registered, so neither holds stale
            // targets.
            followCameraOrthoStrategy.TargetFocus = targetFoc;

        }
    }

    public void StopFollowing()
    {
        // unregister
        if (!string.IsNullOrEmpty(FollowingUserId))
        {
            var u = Singletons.SessionController().UsersController.FindUserByConnectionId(FollowingUserId);
            if (u != null)
                u.UserExited -= StopFollowing;
        }

        Singletons.GlobalDataContainer().Get<SpectatorCameraData>().ConnectionIdToFollow.Value = "";
        FollowingUserId = "";

        IsFollowing.Value = false;

        followCameraMovementStrategy.Continue = false;

        followCameraOrthoStrategy.Continue = false;

        // Only one strategy was added, but which one is not recorded, so both are removed.
        camDataManager.RemoveStrategy(followCameraMovementStrategy);
        camDataManager.RemoveStrategy(followCameraOrthoStrategy);

        if (userToFollow?.display != null)
            userToFollow.display.gameObject.GetComponentInChildren<AvatarTransparencyController>().IsLeadingYou = false;

        Singletons.GlobalDataContainer().Get<CameraBehaviorData>().ReestablishCurrentCurrentType();
    }

}
