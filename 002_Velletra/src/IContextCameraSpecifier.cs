using UnityEngine;

/// <summary>
/// Names the camera a context views the scene through.
/// </summary>
public interface IContextCameraSpecifier
{
    Camera GetContextCamera();
}
