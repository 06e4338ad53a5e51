/*
 * Turns this object every frame to face the spectator's main camera, or the world origin when no
 * camera is available.
 */
using UnityEngine;

public class GizmoCircleEdgeCameraTracker : MonoBehaviour
{
    void Update()
    {
        transform.LookAt(Singletons.DeviceInitManager().Device.Spectator?.mainCamera?.transform?.position ??
                         Vector3.zero);
    }
}
