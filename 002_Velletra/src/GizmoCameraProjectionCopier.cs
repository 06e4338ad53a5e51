/*
 * Each frame, the gizmo camera is set to match the spectator camera's projection: orthographic
 * with the same size, or perspective. The spectator camera is taken from the
 * SpectatorStateContainer on the transform root. Start must cache both cameras before Update uses
 * them.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class GizmoCameraProjectionCopier : MonoBehaviour
{
    Camera spectatorCamera;
    Camera gizmoCamera;
    private void Start()
    {
        spectatorCamera = transform.root.GetComponent<SpectatorStateContainer>().mainCamera;
        gizmoCamera = GetComponent<Camera>();
    }

    private void Update()
    {
        if (spectatorCamera.orthographic)
        {
            gizmoCamera.orthographic = true;

            // The size is only written when the two sizes differ beyond float.Epsilon.
            if (!spectatorCamera.orthographicSize.AlmostEquals(gizmoCamera.orthographicSize, float.Epsilon))
                gizmoCamera.orthographicSize = spectatorCamera.orthographicSize;
        }
        else
        {
            gizmoCamera.orthographic = false;
        }
    }
}
