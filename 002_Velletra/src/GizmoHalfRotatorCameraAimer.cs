/*
 * Each frame, turns this object about its local z axis so its x axis points toward the spectator
 * camera.
 */
using UnityEngine;

public class GizmoHalfRotatorCameraAimer : MonoBehaviour
{
    void Update()
    {
        var camDir = transform.parent.InverseTransformPoint(Singletons.DeviceInitManager().Device.Spectator
            ?.mainCamera?.transform?.position ?? Vector3.zero);
        // Dropping z projects the camera position onto the parent's xy plane before the angle is
        // measured.
        camDir = new Vector3(camDir.x, camDir.y, 0);
        var rotTo = Vector3.SignedAngle(new Vector3(1, 0, 0), camDir, Vector3.forward);

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotTo);
    }
}
