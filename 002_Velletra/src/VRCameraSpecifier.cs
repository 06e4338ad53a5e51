/*
 * Supplies the device camera rig's first camera as the context camera, or null when the rig
 * returns none.
 */
using System.Linq;
using Velletra.Holo;
using UnityEngine;

public class VRCameraSpecifier : MonoBehaviour, IContextCameraSpecifier
{
    public Camera GetContextCamera()
    {
        return Singletons.DeviceInitManager().Device.CameraRigAccessor.GetAllCameras().FirstOrDefault();
    }
}
