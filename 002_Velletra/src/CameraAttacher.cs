/*
 * Looks up a camera once on Start and hands it to listeners through onCameraChanged. It uses
 * either the first camera of the device's camera rig or the first Camera found under the device's
 * spectator object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class CameraAttacher : MonoBehaviour
{
    public bool spectator;
    public UnityCameraEvent onCameraChanged;

    private void Start()
    {
        GetCamera();
    }

    public void GetCamera()
    {
        if (spectator)
        {
            GetSpectatorCamera();
            return;
        }
        else
        {
            GetMainCamera();
            return;
        }

    }

    public void GetMainCamera()
    {
        var camObj = Singletons.DeviceInitManager().Device.CameraRigAccessor.GetAllCameras().FirstOrDefault();
        onCameraChanged.Invoke(camObj);
    }

    public void GetSpectatorCamera()
    {
        // Through the null-conditional chain and the length check, nothing fires when the manager,
        // device, spectator or any camera is missing. Passing true to the search also finds
        // cameras on inactive children.
        var specObj = Singletons.DeviceInitManager()?.Device?.Spectator?.GetComponentsInChildren<Camera>(true);

        if (specObj != null && specObj.Length > 0)
        {
            onCameraChanged.Invoke(specObj[0]);
        }
    }

    [System.Serializable]
    public class UnityCameraEvent : UnityEvent<Camera> { }
}
