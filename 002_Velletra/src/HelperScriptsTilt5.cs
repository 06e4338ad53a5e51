using System.Collections.Generic;
using System.Linq;
using HTC.UnityPlugin.Vive;
using TiltFive;
using UnityEngine;

/// <summary>
/// class to provide device specific impls for things like controller offset
/// </summary>
public class Tilt5ControllerOffsets : IControllerOffsets
{
    public Vector3 BeamOffset => new Vector3(0f, 0f, 0f);

    public Vector3 BeamRotation => new Vector3(0, 0, 0);


    public Vector3 TrackpadOffset => new Vector3(0,0,0);

    /// <summary>
    /// Rotates the trackpad UI to face the wand; the beam and trackpad offsets are zero.
    /// </summary>
    public Vector3 TrackpadUiRotation => new Vector3(90f, 180f, 180f);

    public float TrackpadScale => 0.8f;
}

/// <summary>
/// Provides functions for stuff like finding all cameras, eyes, hands, etc.
/// </summary>
public class Tilt5CameraRigAccessor : MonoBehaviour, ICameraRigAccessor
{
    public GameObject EyePosition()
    {
        // Depends on a child named exactly "Tilt Five Camera"; if it is missing, Find returns null
        // and the next line throws.
        var rt = transform.Find("Tilt Five Camera");
        return rt.gameObject;
    }

    public List<Camera> GetAllCameras()
    {
        return EyePosition().GetComponentsInChildren<Camera>().ToList();
    }

    /// <summary>
    /// Only one wand is handled, as the right controller, so the left controller is always null.
    /// </summary>
    public GameObject LeftController()
    {
        return null;
    }

    public GameObject RightController()
    {
        // Depends on a direct child named "RightWand"; if it is missing, the next line throws.
        var ob = transform.Find("RightWand");

        return ob.gameObject;
    }

    public Transform GetUiRaycasterForController(Transform ctrl)
    {
        return null;
    }

    public bool SpecialControllerReadyCheck(Transform ctrl)
    {
        return true;
    }
}
