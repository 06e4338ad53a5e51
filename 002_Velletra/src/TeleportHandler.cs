/*
 * Each frame while polling is on, works out where a beam from the controller's forward direction
 * lands and whether that spot allows teleporting. The results are published through settings that
 * the spawned visualizer observes. StartPollingTeleport and StopPollingTeleport switch polling and
 * set or reset the shared beam data. Setup must run after SetContext, because it hands the context
 * and every setting to the visualizer.
 */
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.Holo;
using Velletra.UI.Content;
using UnityEngine;
using Ray = UnityEngine.Ray;

public class TeleportHandler : ControllerAttachment
{
    /// <summary>
    /// Public so that callers can read or observe whether the teleport beam is currently shown.
    /// </summary>
    public ISetting<bool> Polling = new Setting<bool>(false);
    
    private ISetting<bool> hitValid = new Setting<bool>(false);
    private ISetting<Vector3?> hitPoint = new Setting<Vector3?>(null);
    private ISetting<float> hitRotation = new Setting<float>(0);
    
    private ISetting<Vector3> beamStart = new Setting<Vector3>(Vector3.zero);
    private ISetting<Vector3> beamDisplayVelocity = new Setting<Vector3>(Vector3.one);
    private ISetting<Vector3> beamAcceleration = new Setting<Vector3>(-Vector3.up);
    private ISetting<float> beamTime = new Setting<float>(0);

    public Vector3? GetHitPosition()
    {
        return hitPoint.Value;
    }

    public bool GetHitValid()
    {
        return hitValid.Value;
    }

    public float GetHitRotation()
    {
        return hitRotation.Value;
    }

    //Should start showing this beam
    public void StartPollingTeleport()
    {
        Polling.Value = true;
        Context.ControllerDataContainer().Get<LocalBeamData>().BeamWidth.Value = 0.02f;  // .02f is default
    }

    public void StopPollingTeleport()
    {
        Polling.Value = false;
        Context.ControllerDataContainer().Get<LocalBeamData>().ResetBeam();
        // Zeroes the acceleration stored on the input handler, which Update otherwise rewrites on
        // every polling frame.
        Context.Get<ControllerInputHandler>().BeamAcceleration1.Value = Vector3.zero;
    }

    public void SetRotation(float rotation)
    {
        hitRotation.Value = rotation;
    }

    public void Setup()
    {
        var teleportBeamObj = Instantiate(Singletons.WellKnownAssets().TeleportCone);
        var beamVisual = teleportBeamObj.GetComponent<TeleportVisualizer>();
        beamVisual.Setup(Context, Polling, hitValid, hitPoint, hitRotation, beamStart, 
            beamDisplayVelocity, beamAcceleration, beamTime);
    }

    private void Update()
    {
        // Reset first so that when polling is off, observers see zero start, velocity and time.
        // The early return below keeps those values.
        beamStart.Value = Vector3.zero;
        beamDisplayVelocity.Value = Vector3.zero;
        beamTime.Value = 0;
        
        if (!Polling.Value)
        {
            return;
        }

        
        // A straight line uses no acceleration. Otherwise a downward pull of 0.016 per squared
        // distance bends the beam into an arc.
        if(UserSettings.Instance.TeleportWithLine.Value)
        {
            Context.Get<ControllerInputHandler>().BeamAcceleration1.Value = Vector3.zero;
        }
        else
        {
            Context.Get<ControllerInputHandler>().BeamAcceleration1.Value = new Vector3(0, -0.016f, 0);
        }
        
        beamAcceleration.Value = Context.Get<ControllerInputHandler>().BeamAcceleration1.Value;
        beamStart.Value = transform.position;
        beamDisplayVelocity.Value = transform.forward;
        // The beam time starts at the full 1000 cast range and is replaced by the hit distance
        // when something is hit.
        beamTime.Value = 1000;
        
        var res = PointerIntersection.PointerRaycast(new Ray(beamStart.Value, beamDisplayVelocity.Value),
            Context.Get<ControllerInputHandler>().BeamAcceleration1.Value,
            HelperFunctions.VrTeleportLayerMask(), 1000f, Context);
        
        //Subtracting rather than adding so that the arrow is properly rendered towards the target
        if (res != null)
        {
            // Predicts the point as start + v·d + a·d². For example, start (0,1,0), v (0,0,1), a
            // (0,-0.016,0) and d 10 give (0,-0.6,10). The offset between this prediction and the
            // real hit, divided by d, is taken off the display velocity so the drawn curve is
            // steered toward the real hit.
            var predHitPos = beamStart.Value + beamDisplayVelocity.Value * res.HitDistance +
                             Context.Get<ControllerInputHandler>().BeamAcceleration1.Value * res.HitDistance * res.HitDistance;
            var hitDiff = Velletra.EngineConnector.HelperFunctions.FromTo(res.HitPos, predHitPos);
            beamDisplayVelocity.Value -= hitDiff / res.HitDistance;
        }

        if (res == null)
        {
            hitValid.Value = false;
            hitPoint.Value = null;
        }
        else
        {
            beamTime.Value = res.HitDistance;
            // A hit is valid only when the hit object has a SolidSurface that either overrides as
            // teleportable or whose data allows teleporting. Null data counts as not allowed.
            hitValid.Value = res.ObjectRaycastedTo?.GetComponent<SolidSurface>() != null &&
                             (res.ObjectRaycastedTo.GetComponent<SolidSurface>().OverrideIsTeleportable 
                              || res.ObjectRaycastedTo.GetComponent<SolidSurface>().Data.Value?.TeleportingAllowed == true);

            var pos = res.HitPos;
            // Raises the hit by the eye's height above the camera rig, or by zero when either
            // transform is missing. The visualizer subtracts the same height again for the cursor.
            var eyeHeightToCamRigDelta = 0f;

            if (Singletons.EyePosition() != null
                && Singletons.CameraRigTransform() != null)
            {
                eyeHeightToCamRigDelta = Velletra.EngineConnector.HelperFunctions
                    .FromTo(Singletons.CameraRigTransform().position, Singletons.EyePosition().position).y;
            }

            hitPoint.Value = pos + new Vector3(0, eyeHeightToCamRigDelta, 0);
        }
    }
}
