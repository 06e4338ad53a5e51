/*
 * Turns an eye toward the active camera when the camera lies within a cutoff angle of the eye's
 * resting forward direction, and otherwise restores the resting pose. With averaging on, eyes
 * under the same root aim from their mean position, and any snapped eye makes the others follow.
 * Update does nothing until ContentPostLoadSetup has captured the rest pose and the sibling list.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.ObjectControllers;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;

public class EyeController : HoloComponent<EyeData>, IProhibitRuntimeObjectOptimization, IContentPostLoadSetup
{
    private List<EyeController> allEyes;
    private Vector3 restingEyeLocalEulerAngles;

    public bool Snapped { get; private set; }

    public void ContentPostLoadSetup()
    {
        allEyes = gameObject?.GetComponentInAllParents<HoloRootIdentifier>()?.GetComponentsInChildren<EyeController>(true)?.ToList();
        restingEyeLocalEulerAngles = transform.localEulerAngles;
    }
    
    private void Update()
    {
        if (allEyes == null)
        {
            return;
        }
        
        var activeCamera = Singletons.ActiveCameraTracker().ActiveCamera.Value;
        var eyePos = transform.position;

        if (Data.Value.UseAverageEyePos && allEyes.Count > 0)
        {
            var avgEyePos = Vector3.zero;
            foreach (var eye in allEyes)
            {
                avgEyePos += eye.transform.position;
            }

            eyePos = avgEyePos / allEyes.Count;
        }
        
        // Sets the resting angles briefly to read the resting forward direction, so the cutoff
        // test does not depend on the current gaze.
        var ogEuler = transform.localEulerAngles;
        transform.localEulerAngles = restingEyeLocalEulerAngles;
        var restingEyeDir = transform.forward;
        transform.localEulerAngles = ogEuler;
        
        var angle = Vector3.Angle(restingEyeDir, activeCamera.transform.position - eyePos);
        
        Snapped = angle < Data.Value.CutoffAngle;
        // Other eyes' Snapped values may come from this frame or the previous one, depending on
        // update order.
        if (Snapped || (Data.Value.UseAverageEyePos && allEyes.Exists(eye => eye.Snapped)))
        {
            // The direction is measured from the shared eye position but applied at this eye, so
            // the eyes stay parallel.
            transform.LookAt(transform.position + (activeCamera.transform.position - eyePos).normalized);
        }
        else
        {
            transform.localEulerAngles = restingEyeLocalEulerAngles;
        }
    }
    
    public void Shutdown()
    {
        transform.localEulerAngles = restingEyeLocalEulerAngles;
    }
}
