/*
 * Camera rig accessor that finds nothing. Every object lookup returns null, and
 * SpecialControllerReadyCheck always reports the controller ready.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmptyCameraRigAccessor : MonoBehaviour, ICameraRigAccessor
{
    public GameObject EyeOffset()
    {
        return null;
    }

    public GameObject EyePosition()
    {
        return null;
    }

    public List<Camera> GetAllCameras()
    {
        // Returns a new empty list rather than null, so callers can iterate without a null check.
        return new List<Camera>();
    }

    public GameObject LeftController()
    {
        return null;
    }

    public GameObject RightController()
    {
        return null;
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
