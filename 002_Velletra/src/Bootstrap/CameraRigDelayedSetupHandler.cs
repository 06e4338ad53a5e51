using UnityEngine;

/// <summary>
/// Sits on the camera rig and builds each hand's interaction tree (ControllerSetupHandler) once
/// the device reports the hand's controller and says it is ready. Controllers appear after the
/// rig, when they are first tracked, so the check runs every frame until both hands are set up.
/// </summary>
public class CameraRigDelayedSetupHandler : MonoBehaviour
{
    private ICameraRigAccessor rig;
    private IControllerOffsets offsets;
    private GameObject leftDone, rightDone;

    public void Setup(ICameraRigAccessor rigAccessor)
    {
        rig = rigAccessor;
        offsets = DeviceBasedInterfaceProvider.GetControllerOffsets();
    }

    private void Update()
    {
        // Without offsets the device has no hand controllers.
        if (rig == null || offsets == null)
            return;

        TrySetup(rig.LeftController(), ref leftDone);
        TrySetup(rig.RightController(), ref rightDone);
    }

    /// <summary>
    /// A controller object that is replaced (reconnected) is set up again.
    /// </summary>
    private void TrySetup(GameObject ctrl, ref GameObject done)
    {
        if (ctrl == null || ctrl == done || !rig.SpecialControllerReadyCheck(ctrl.transform))
            return;

        done = ctrl;
        ControllerSetupHandler.SetupControllerParts(ctrl.transform, offsets.BeamOffset, offsets.BeamRotation,
            offsets.TrackpadOffset, offsets.TrackpadUiRotation, offsets.TrackpadScale);
    }
}
