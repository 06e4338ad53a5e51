using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the parts of a device's camera rig: cameras, eye position and the two controllers.
/// </summary>
public interface ICameraRigAccessor
{
    GameObject EyePosition();
    List<Camera> GetAllCameras();
    GameObject LeftController();
    GameObject RightController();
    Transform GetUiRaycasterForController(Transform ctrl);

    /// <summary>
    /// A device-specific check that a controller is ready to be set up.
    /// </summary>
    bool SpecialControllerReadyCheck(Transform ctrl);
}
