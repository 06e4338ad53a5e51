/*
 * Keeps this object's X rotation equal to the tracker angle setting, applying it once at start and
 * again on every change.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class Tilt5TrackerAngleHandler : MonoBehaviour
{
    private void Start()
    {
        UserSettings.Instance.Tilt5TrackerAngle.ChangedEvent += Tilt5TrackerAngleOnChangedEvent;
        
        // Applies the current value right away; the handler ignores the old-value argument.
        Tilt5TrackerAngleOnChangedEvent(UserSettings.Instance.Tilt5TrackerAngle.Value, 0.0f);
    }

    private void Tilt5TrackerAngleOnChangedEvent(float newvalue, float oldvalue)
    {
        transform.eulerAngles = new Vector3(newvalue, transform.eulerAngles.y, transform.eulerAngles.z);
    }

    private void OnDestroy()
    {
        UserSettings.Instance.Tilt5TrackerAngle.ChangedEvent -= Tilt5TrackerAngleOnChangedEvent;
    }
}
