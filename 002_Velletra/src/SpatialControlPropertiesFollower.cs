/*
 * Moves the spatial camera to follow the user's controlled view or body. Setup must run first,
 * because it stores the camera data manager and binds to the session's room system setting. Each
 * time the room system changes, the hooks on the old room system's controlled view and body are
 * disposed and new ones are bound. Every transform update recomputes a target, preferring the view
 * position over the body position, and queues a teleport strategy with the manager. Shutdown
 * disposes every hook.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.LiveRoomSystem;
using UnityEngine;

public class SpatialControlPropertiesFollower : MonoBehaviour
{
    private SpatialCameraDataManager camDataManager;

    private List<IDisposable> controlPropertiesHooks = new List<IDisposable>();
    private IDisposable rsHook;
    /// <summary>
    /// The last value from each source is cached, so an update from one side can be combined with
    /// the other's most recent position.
    /// </summary>
    private Float3? viewPos, bodyPos;

    public void Setup(SpatialCameraDataManager spatialCam)
    {
        camDataManager = spatialCam;

        rsHook = Singletons.SessionController().RoomSystemSetting.Bind(rs =>
        {
            // The old hooks are disposed first, so callbacks from a replaced room system stop
            // before the new bindings are added.
            controlPropertiesHooks.ForEach(h => h?.Dispose());
            controlPropertiesHooks.Clear();

            StopFollowing();

            if (rs != null)
            {
                controlPropertiesHooks.Add(rs.UserControlValuesHelper.ControlledView.Bind(ControlView_Updated));
                controlPropertiesHooks.Add(rs.UserControlValuesHelper.ControlledBody.Bind(ControlBody_Updated));
            }
        });
    }


    public void Shutdown()
    {
        controlPropertiesHooks.ForEach(h => h?.Dispose());
        controlPropertiesHooks.Clear();
        // The field is cleared after disposal, and the null-conditional lets Shutdown run before
        // Setup or more than once.
        rsHook?.Dispose();
        rsHook = null;

        StopFollowing();
    }

    private void ControlView_Updated(Maybe<TransformComplete> obj)
    {
        // A transform counts only when it has no error and has start data.
        viewPos = obj.Error == null && obj.Value?.startData != null
            ? obj.Value.ResolveTranslation()
            : null; //Null means "use body pos" here:

        DoUpdatePosition();
    }

    private void ControlBody_Updated(Maybe<TransformComplete> obj)
    {
        bodyPos = obj.Error == null && obj.Value?.startData != null
            ? obj.Value.ResolveTranslation() + Float3.YAxis * CameraData.DEFAULT_CAMERAHEIGHT
            : null; //Null means "do not move"
        
        DoUpdatePosition();
    }

    private void DoUpdatePosition()
    {
        // The view position wins whenever it is set. When both are null, no teleport is queued.
        Float3? finalPos = viewPos ?? bodyPos;
        if (finalPos != null)
            camDataManager.AddStrategy(new TeleportToPoint
            {
                PointToJumpTo = finalPos.Value.ToVec3()
            });
    }

    private void StopFollowing()
    {
    }
}
