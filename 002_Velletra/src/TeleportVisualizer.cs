/*
 * Copies teleport state into the controller's LocalBeamData. Hit validity sets the beam and pulse
 * colors and the cursor type, the hit point sets the cursor position and visibility, and rotation,
 * acceleration and time set the cursor rotation, beam acceleration and beam length. Polling
 * switches this whole object on and off, and switching it on pushes every current value again.
 * Setup must run before the object is destroyed, since OnDestroy unsubscribes from the fields that
 * Setup assigns.
 */
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;

public class TeleportVisualizer : MonoBehaviour
{
    private IReadonlySetting<Vector3> beamAcceleration;
    private IReadonlySetting<float> beamTime;
    private IReadonlySetting<bool> polling;
    private IReadonlySetting<bool> hitValid;
    private IReadonlySetting<Vector3?> hitPoint;
    private IReadonlySetting<float> hitRotation;

    private LocalBeamData beamData;
    
    [SerializeField] private Color pointerValidColor = Color.green;
    [SerializeField] private Color pointerInvalidColor = Color.red;

    
    /// <summary>
    /// Receives read-only views of the handler's settings, in the same order that
    /// TeleportHandler.Setup passes them.
    /// </summary>
    public void Setup(IContextAccessor context, 
        IReadonlySetting<bool> poll, 
        IReadonlySetting<bool> valid, 
        IReadonlySetting<Vector3?> hp,
        IReadonlySetting<float> rot,
        IReadonlySetting<Vector3> bs,
        IReadonlySetting<Vector3> bv,
        IReadonlySetting<Vector3> ba,
        IReadonlySetting<float> t)
    {
        beamData = context.ControllerDataContainer().Get<LocalBeamData>();
        polling = poll;
        hitValid = valid;
        hitPoint = hp;
        hitRotation = rot;
        beamAcceleration = ba;
        beamTime = t;

        hitValid.ChangedEvent += HitValidOnChangedEvent;
        hitPoint.ChangedEvent += HitPointOnChangedEvent;
        hitRotation.ChangedEvent += HitRotationOnChangedEvent;
        polling.ChangedEvent += PollingOnChangedEvent;
        
        // Runs the polling handler once so the object starts active or inactive to match. When
        // polling is on, that call already pushes the acceleration and time, even though their
        // subscriptions are added afterwards.
        PollingOnChangedEvent(polling.Value, false);

        beamAcceleration.ChangedEvent += BeamAccelerationOnChangedEvent;
        beamTime.ChangedEvent += BeamTimeOnChangedEvent;
    }

    private void OnDestroy()
    {
        hitValid.ChangedEvent -= HitValidOnChangedEvent;
        hitPoint.ChangedEvent -= HitPointOnChangedEvent;
        hitRotation.ChangedEvent -= HitRotationOnChangedEvent;
        polling.ChangedEvent -= PollingOnChangedEvent;
        beamAcceleration.ChangedEvent -= BeamAccelerationOnChangedEvent;
        beamTime.ChangedEvent -= BeamTimeOnChangedEvent;
    }

    private void PollingOnChangedEvent(bool newvalue, bool oldvalue)
    {
        gameObject.SetActive(newvalue);

        // Turning on re-applies each current value, since the beam data may have changed while the
        // beam was off. The handlers read only the new value.
        if (newvalue)
        {
            HitRotationOnChangedEvent(hitRotation.Value, 0);
            HitValidOnChangedEvent(hitValid.Value, false);
            BeamAccelerationOnChangedEvent(beamAcceleration.Value, Vector3.zero);
            BeamTimeOnChangedEvent(beamTime.Value, 0);
        }
    }
    
    private void HitValidOnChangedEvent(bool newValue, bool oldValue)
    {
        if (newValue)
        {
            // Uses the serialized pointer colors, green by default, together with a direction
            // circle cursor. An invalid hit gets red and a plain circle.
            beamData.BeamColor.Value = pointerValidColor;
            beamData.BeamPulseColor.Value = pointerValidColor;
            
            beamData.BeamCursor.Value = LocalBeamData.BeamCursorType.DirectionCircle;
        }
        else
        {
            beamData.BeamColor.Value = pointerInvalidColor;
            beamData.BeamPulseColor.Value = pointerInvalidColor;
            
            beamData.BeamCursor.Value = LocalBeamData.BeamCursorType.Circle;
        }
    }

    
    private void HitPointOnChangedEvent(Vector3? newvalue, Vector3? oldvalue)
    {
        if (newvalue != null)
        {
            beamData.BeamCursorActive.Value = true;
            var displacementDelta = Singletons.EyePosition()?.position.y - Singletons.CameraRigTransform()?.position.y;
            // Removes the eye-above-rig height that TeleportHandler added, which puts the cursor
            // back on the surface. With a delta of 1.6, a stored (2,1.6,5) becomes (2,0,5). If
            // either transform is missing the delta is null and nothing is subtracted.
            beamData.BeamHitPoint.Value = newvalue.Value - new Vector3(0, displacementDelta ?? 0, 0);
        }
        else
        {
            beamData.BeamCursorActive.Value = false;
        }
    }

    private void HitRotationOnChangedEvent(float newvalue, float oldvalue)
    {
        beamData.BeamCursorRotation.Value = newvalue;
    }

    private void BeamAccelerationOnChangedEvent(Vector3 newvalue, Vector3 oldvalue)
    {
        beamData.BeamAcceleration.Value = newvalue;
    }

    private void BeamTimeOnChangedEvent(float newvalue, float oldvalue)
    {
        // The beam length is 1000 when nothing was hit, otherwise the hit distance.
        beamData.BeamLength.Value = newvalue;
    }
}
