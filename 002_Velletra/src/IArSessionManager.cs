using UnityEngine;

/// <summary>
/// Runs the device's AR session and gives its camera image.
/// </summary>
public interface IArSessionManager
{
    void Start();
    void Stop();
    Texture GetCameraTexture();
}
