/*
 * Makes this GameObject trail the active camera smoothly while enabled, with its up vector kept at
 * world up. Enable starts a fixed-update coroutine that first snaps to the camera. On each later
 * step it moves the targets only when the camera has moved past a threshold, then eases the
 * current pose toward the targets. Disable stops the coroutine, and a later Enable snaps again.
 */
using UnityEngine;
using System.Collections;

public class FollowActiveCamera : MonoBehaviour, ICameraStreamComponent
{
    public float InterpRateEyeConstant = 1f;
    /// <summary>
    /// The target position moves only once the camera is more than this distance from it, so small
    /// head jitter is ignored.
    /// </summary>
    public float positionUpdateThreshold = 0.05f;
    /// <summary>
    /// The target direction moves only once the dot product drops below this. A value of 0.98 is
    /// roughly an 11.5 degree turn.
    /// </summary>
    public float forwardOriUpdateDotThreshold = 0.98f;

    Coroutine liveCoroutine;

    Vector3 currentEye = Vector3.zero;
    Vector3 currentForward = Vector3.forward;

    Vector3 targetEye = Vector3.zero;
    Vector3 targetForward = Vector3.forward;

    public void Enable()
    {
        if (liveCoroutine == null)
            liveCoroutine = StartCoroutine(DoFollowActiveCamera());
    }

    public void Disable()
    {
        if (liveCoroutine != null)
        {
            StopCoroutine(liveCoroutine);
            liveCoroutine = null;
        }
    }

    IEnumerator DoFollowActiveCamera()
    {
        Startup();

        while (true)
        {
            yield return new WaitForFixedUpdate();
            DoUpdate(Time.fixedDeltaTime);
        }
    }

    void Startup()
    {
        // Read without a null check, so Enable requires an active camera to be set.
        var currentCam = Singletons.ActiveCameraTracker().ActiveCamera.Value;
        var camTransform = currentCam.transform;
        currentEye = camTransform.position;
        currentForward = camTransform.forward;

        targetEye = currentEye;
        targetForward = currentForward;
        transform.position = currentEye;
        transform.up = Vector3.up;
        transform.forward = currentForward;
    }

    void DoUpdate(float timediff)
    {
        // Exponential smoothing that doesn't depend on step size. With a rate of 1 and dt = 0.02,
        // the blend factor is about 0.0198, so half the gap closes in about ln 2, or 0.69 s.
        float blendFactor = 1 - Mathf.Exp(-InterpRateEyeConstant * timediff);
        var activeCamera = Singletons.ActiveCameraTracker().ActiveCamera.Value;
        Transform cameraTransform = activeCamera != null ? activeCamera.transform : null;
        if (cameraTransform != null)
        {
            if (Vector3.Distance(targetEye, cameraTransform.position) > positionUpdateThreshold)
                targetEye = cameraTransform.position;

            if (Vector3.Dot(targetForward, cameraTransform.forward) < forwardOriUpdateDotThreshold)
                targetForward = cameraTransform.forward;
        }

        currentEye = Vector3.Lerp(currentEye, targetEye, blendFactor);
        // Slerp rotates the direction along an arc, so it doesn't shrink partway the way a linear
        // blend of unit vectors would.
        currentForward = Vector3.Slerp(currentForward, targetForward, blendFactor);

        transform.position = currentEye;
        transform.up = Vector3.up;
        transform.forward = currentForward;
    }
}
