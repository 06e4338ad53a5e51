/*
 * Copies a preset pose field by field onto the live camera data, optionally aims it from a given
 * eye, and ends after one frame. BodyHeight and SourceForwards are not copied, so they keep their
 * current values.
 */
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Puts the camera back to the default pose of a camera type, looking from
    /// <see cref="cameraEye"/> at <see cref="cameraLookat"/> when both are given.
    /// </summary>
    public class ResetCameraToDefault : ACameraMovementStrategy
    {
        public CameraType camType = CameraType.Perspective;
        public Float3? cameraEye;
        public Float3? cameraLookat;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            // Only the two third-person types have their own presets; every other type,
            // orthographic ones included, takes Default's pose, though CamType below still becomes
            // camType.
            var d = camType == CameraType.ThirdPersonShooter ? CameraData.ThirdPersonShooter
                : camType == CameraType.ThirdPersonRPG ? CameraData.ThirdPersonRPG
                : CameraData.Default;
            targetData.CamType = camType;
            targetData.FocusPoint = d.FocusPoint;
            targetData.AzimuthRadians = d.AzimuthRadians;
            targetData.InclineRadians = d.InclineRadians;
            targetData.Distance = d.Distance;
            targetData.Offset = d.Offset;
            targetData.OrthoHeight = d.OrthoHeight;
            targetData.FovRadians = d.FovRadians;
            // SetLookAt replaces the preset's focus, azimuth, incline and distance; if the eye and
            // look-at are under 1e-6 apart, it returns early and the preset stays.
            if (cameraEye.HasValue && cameraLookat.HasValue)
                targetData.SetLookAt(cameraEye.Value, cameraLookat.Value);
            return MovementStrategyState.RequestEnd;
        }
    }
}
