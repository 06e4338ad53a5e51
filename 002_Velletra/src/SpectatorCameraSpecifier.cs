/*
 * Supplies the initialized device's spectator main camera as the context camera.
 */
using Velletra.Holo;
using UnityEngine;

public class SpectatorCameraSpecifier : MonoBehaviour, IContextCameraSpecifier
{
    public Camera GetContextCamera()
    {
        return Singletons.DeviceInitManager().Device.Spectator.mainCamera;
    }
}
