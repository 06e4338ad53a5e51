using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using System;
using UnityEngine;

/// <summary>
/// Provides an IReadonlySetting<Camera> that tells you what camera is currently active in the scene.
/// For spatial devices this is the headset camera, for 2d this is the desktop spectator.
/// For ar models where a headset is present, this is determined by if the headset is being moved or not.
/// </summary>
public class ActiveCameraTracker
{
    public IReadonlySetting<Camera> ActiveCamera;

    Vector3 prevLeftPos, prevLeftRot, prevRightPos, prevRightRot, prevCamPos, prevCamRot, prevSpectatorPos, prevSpectatorRot;

    public ISetting<bool> DesktopViewActive = new Setting<bool>(Singletons.DeviceInitManager().Device.Spectator != null);

    DateTime lastTimeHeadsetMoved = new(0);

    public ActiveCameraTracker()
    {
        CalculateHeadOb();

        // Desktop maps to the spectator's main camera, spatial maps to the first camera under the
        // eye position, including inactive ones.
        ActiveCamera = DesktopViewActive.Translating(desktop => desktop ? 
                                                                Singletons.DeviceInitManager().Device.Spectator.mainCamera : //Desktop case
                                                                Singletons.DeviceInitManager().Device.EyePosition.GetComponentInChildren<Camera>(true)); //Spatial case
    }

    /// <summary>
    /// Polls every 0.1 s to decide whether the desktop spectator or the headset view is active,
    /// then reschedules itself.
    /// </summary>
    void CalculateHeadOb()
    {
        // With no spectator there is no desktop view to switch to, so polling stops for good.
        if (Singletons.DeviceInitManager().Device.Spectator == null)
            return;

        // Head and controller movement must pass 30 degrees or 0.5 units before it counts, so
        // sensor jitter does not steal focus from the desktop.
        var rotEpsilon = 30f;
        var posEpsilon = 0.5f;

        bool headsetBeingMoved = false;

        // Each check is skipped once something has already moved, because of the short-circuit.
        // The skipped saved values stay stale until a later poll.
        if (Singletons.LeftControllerContext()?.Get<ControllerRoot>() != null)
        {
            headsetBeingMoved = headsetBeingMoved || CheckPosChanged(ref prevLeftPos, Singletons.LeftControllerContext().Get<ControllerRoot>().transform.parent.localPosition, posEpsilon);
            headsetBeingMoved = headsetBeingMoved || CheckRotChanged(ref prevLeftRot, Singletons.LeftControllerContext().Get<ControllerRoot>().transform.parent.localEulerAngles, rotEpsilon);
        }

        if (Singletons.RightControllerContext()?.Get<ControllerRoot>() != null)
        {
            headsetBeingMoved = headsetBeingMoved || CheckPosChanged(ref prevRightPos, Singletons.RightControllerContext().Get<ControllerRoot>().transform.parent.localPosition, posEpsilon);
            headsetBeingMoved = headsetBeingMoved || CheckRotChanged(ref prevRightRot, Singletons.RightControllerContext().Get<ControllerRoot>().transform.parent.localEulerAngles, rotEpsilon);
        }

        if (Singletons.EyePosition() != null)
        {
            headsetBeingMoved = headsetBeingMoved || CheckPosChanged(ref prevCamPos, Singletons.EyePosition().transform.localPosition, posEpsilon);
            headsetBeingMoved = headsetBeingMoved || CheckRotChanged(ref prevCamRot, Singletons.EyePosition().transform.localEulerAngles, rotEpsilon);
        }

        // On screen AR, the controller and eye results are replaced: the headset counts as moving
        // whenever the spectator camera is disabled.
        if (DeviceInfo.Info.HasScreenAr)
        {
            headsetBeingMoved = !Singletons.DeviceInitManager().Device.Spectator.mainCamera.enabled;
        }

        // Movement keeps the headset counted as moving for 3 seconds after it stops, so the view
        // does not flip back to desktop between gestures.
        if (DeviceInfo.Info.HasSpatial)
        {
            if (headsetBeingMoved)
                lastTimeHeadsetMoved = DateTimeCache.UtcNow;
            else if (DateTimeCache.UtcNow - lastTimeHeadsetMoved <= TimeSpan.FromSeconds(3))
                headsetBeingMoved = true;
        }

        bool spectatorBeingMoved = false;
        // The spectator uses much tighter thresholds (0.01 units, 1 degree), so any deliberate
        // desktop camera move claims the view.
        spectatorBeingMoved = spectatorBeingMoved || CheckPosChanged(ref prevSpectatorPos, Singletons.DeviceInitManager().Device.Spectator.mainCamera.transform.position, 0.01f);
        spectatorBeingMoved = spectatorBeingMoved || CheckRotChanged(ref prevSpectatorRot, Singletons.DeviceInitManager().Device.Spectator.mainCamera.transform.eulerAngles, 1f);

        // Switching is sticky. Desktop stays active until the headset moves, and headset stays
        // active until the spectator moves. Otherwise the current choice is kept.
        DesktopViewActive.Value = (DesktopViewActive.Value && !headsetBeingMoved) || (!DesktopViewActive.Value && spectatorBeingMoved);

        //Screen AR always use the headset, and ignores the rest of the logic above
        if (DeviceInfo.Info.HasScreenAr)
        {
            DesktopViewActive.Value = !Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value;
        }

        Singletons.Scheduler().ExecInMainThreadAfterDelay(0.1f, CalculateHeadOb, nameof(CalculateHeadOb));
    }

    /// <summary>
    /// Returns true if new val is different from the savedVal by some epsilon. Updates savedVal with newVal if the value changed.
    /// </summary>
    bool CheckPosChanged(ref Vector3 savedVal, Vector3 newVal, float epsilon)
    {
        // The saved value only advances on a change beyond epsilon, so slow drift adds up until it
        // crosses the threshold.
        var changed = !savedVal.EqualsEpsilon(newVal, epsilon);

        if (changed)
            savedVal = newVal;

        return changed;
    }

    /// <summary>
    /// Returns true if new val is different from the savedVal by some epsilon. Updates savedVal if the value changed.
    /// </summary>
    bool CheckRotChanged(ref Vector3 savedVal, Vector3 newVal, float epsilon)
    {
        var changed = !savedVal.AngleEpsilon(newVal, epsilon);

        if (changed)
            savedVal = newVal;

        return changed;
    }
}
