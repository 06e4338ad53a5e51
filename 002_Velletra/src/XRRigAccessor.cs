/*
 * Hands the device's camera rig transform to onAccess, on demand or automatically each time the
 * component is enabled.
 */
using UnityEngine;

public class XRRigAccessor : MonoBehaviour
{
    [SerializeField] private bool accessOnEnable;
    public MenuBindings.UnityTransformEvent onAccess;

    private void OnEnable()
    {
        if (accessOnEnable)
            AccessRig();
    }

    public void AccessRig()
    {
        onAccess.Invoke(Singletons.DeviceInitManager().Device.CameraRig);
    }
}
