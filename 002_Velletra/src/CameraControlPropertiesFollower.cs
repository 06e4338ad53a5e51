/*
 * Drives the spectator camera from two room-controlled transforms: a controlled view and a
 * controlled body. Setup binds to the room system setting, and each change of room system disposes
 * the old hooks, stops both strategies and binds the new system's view and body values. A valid
 * view installs a DirectFollowCamera that puts the eye at the transform's translation. While that
 * view strategy exists, body following is suppressed. Once the view goes away, the body follower
 * is re-evaluated from the current body value. Shutdown releases the hooks and strategies, and
 * Setup can bind them again.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector.CameraSystem;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.LiveRoomSystem;
using System;
using System.Collections.Generic;
using Velletra.Base;

public class CameraControlPropertiesFollower : UnityEngine.MonoBehaviour
{
    DirectFollowCamera viewFollowerStrat;
    MaintainFocusCamera bodyFollowerStrat;

    CameraDataManager camDataManager
    {
        get
        {
            return Singletons.DeviceInitManager().Device.Spectator.CameraManager;
        }
    }

    IDisposable rsHook = null;

    List<IDisposable> controlPropertiesHooks = new List<IDisposable>();

    public void Setup()
    {
        // Old hooks and strategies are torn down before new bindings are made, so no handler keeps
        // acting on the previous room system.
        rsHook = Singletons.SessionController().RoomSystemSetting.Bind((rs) =>
        {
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

        rsHook?.Dispose();
        rsHook = null;
        StopFollowing();
    }

    void ControlView_Updated(Maybe<TransformComplete> obj)
    {
        // The view strategy is nulled before ControlBody_Updated runs, because that method returns
        // early while a view strategy exists; this order lets the body follower take over.
        if (obj.Error != null || obj.Value?.startData == null)
        {
            if (viewFollowerStrat != null)
            {
                viewFollowerStrat.Continue = false;
                camDataManager.RemoveStrategy(viewFollowerStrat);
                viewFollowerStrat = null;
                Singletons.GlobalDataContainer().Get<CameraBehaviorData>().ReestablishCurrentCurrentType();

                ControlBody_Updated(Singletons.SessionController().RoomSystem.UserControlValuesHelper.ControlledBody.Value);
            }
            return;
        }

        var mat = BaseTransformResolver.ResolveIntoBaseMatrix(obj.Value, null);
        // The first valid view creates the strategy and then calls ControlBody_Updated, which now
        // sees a view strategy and removes any running body follower.
        if (viewFollowerStrat == null)
        {
            viewFollowerStrat = new DirectFollowCamera();
            viewFollowerStrat.Continue = true;
            camDataManager.AddStrategy(viewFollowerStrat);

            ControlBody_Updated(Singletons.SessionController().RoomSystem.UserControlValuesHelper.ControlledBody.Value);
        }

        viewFollowerStrat.TargetOffset = Float3.Origin;
        viewFollowerStrat.TargetEye = mat.d;
        // Focus is the eye stepped back along the matrix's c axis; for example, eye (0,1,0) with c
        // (0,0,1) gives focus (0,1,-1).
        viewFollowerStrat.TargetFocus = mat.d - mat.c;
    }

    void ControlBody_Updated(Maybe<TransformComplete> obj)
    {
        // The body is followed only when no view strategy exists and the value carries valid start
        // data; any other case removes the body strategy.
        if (viewFollowerStrat != null || obj.Error != null || obj.Value?.startData == null)
        {
            if (bodyFollowerStrat != null)
            {
                bodyFollowerStrat.Continue = false;

                camDataManager.RemoveStrategy(bodyFollowerStrat);
                bodyFollowerStrat = null;
            }
            return;
        }

        var transComplete = obj.Value;

        var trans = BaseTransformResolver.ResolveTranslation(transComplete);
        // The strategy object is reused across updates and re-added only when the manager is not
        // already running it, so repeated updates don't add duplicates.
        if (bodyFollowerStrat == null)
        {
            bodyFollowerStrat = new MaintainFocusCamera();
            bodyFollowerStrat.Continue = true;
        }
        if (!camDataManager.StrategyIsRunning(bodyFollowerStrat))
        {
            camDataManager.AddStrategy(bodyFollowerStrat);
        }

        // Aims at a point raised above the body's translation by the default camera height.
        bodyFollowerStrat.TargetFocus = trans + Float3.YAxis * CameraData.DEFAULT_CAMERAHEIGHT;
    }

    /// <summary>
    /// Each strategy gets Continue set false before removal, and each field is nulled so the next
    /// update builds a fresh strategy.
    /// </summary>
    void StopFollowing()
    {
        if (viewFollowerStrat != null)
        {
            viewFollowerStrat.Continue = false;
            camDataManager.RemoveStrategy(viewFollowerStrat);
            viewFollowerStrat = null;
        }
        if (bodyFollowerStrat != null)
        {
            bodyFollowerStrat.Continue = false;
            camDataManager.RemoveStrategy(bodyFollowerStrat);
            bodyFollowerStrat = null;
        }
    }
}
