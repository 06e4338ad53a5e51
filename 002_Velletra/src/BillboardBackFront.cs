/*
 * Keeps the object on one of two opposite facings, picked by which side of it the viewer is on,
 * rather than turning freely toward them. On enable and every frame it finds the viewer and
 * reorients with LookAt.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class BillboardBackFront : MonoBehaviour
{
    private bool isEstablished = false;
    private Vector3 initialLocalForward;

    private void OnEnable()
    {
        ApplyBillboard();
    }

    void Update()
    {
        ApplyBillboard();
    }

    private void ApplyBillboard()
    {
        if (!isEstablished)
        {
            isEstablished = true;
            // Runs once: forward in the object's own space, turned back into world space each
            // frame.
            initialLocalForward = transform.InverseTransformDirection(transform.forward);
        }

        Transform Player =
            Singletons.ActiveCameraTracker().DesktopViewActive.Value
                ? Singletons.DeviceInitManager().Device.Spectator?.mainCamera?.transform
                : Singletons.EyePosition();

        if (Player == null) return;

        Vector3 targetPosition = Player.position;

        Vector3 playerDiff = HelperFunctions.FromTo(transform.position, targetPosition);
        Vector3 globalForward = transform.TransformDirection(initialLocalForward);

        bool isInFront = Vector3.Dot(playerDiff, globalForward) < 0;

        Vector3 orientationForward = globalForward;
        if (isInFront)
        {
            orientationForward = -globalForward;
        }

        // A negative dot keeps the current facing by looking at position + forward. Zero or
        // positive turns the object 180 degrees to -forward.
        transform.LookAt(transform.position - orientationForward, Vector3.up);
    }
}
