/*
 * A one-shot strategy that writes the shooter camera type, incline and offset into the camera
 * data, keeps the current eye, and asks to end after its first run.
 */
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Switches to the shooter third-person camera: focus on the avatar's head, the view offset behind it.</summary>
    public class ThirdPersonShooterCameraViewStrategy : ACameraMovementStrategy
    {
        /// <summary>
        /// These default to the shooter presets and can be changed before the strategy runs.
        /// </summary>
        public float InclineRadians = CameraData.ThirdPersonShooter.InclineRadians;
        public Float3 Offset = CameraData.ThirdPersonShooter.Offset;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            // The eye is read first and passed to SetCameraPosition so the switch keeps it and
            // takes only the shooter distance.
            var eye = targetData.EyePosition;
            targetData.CamType = CameraType.ThirdPersonShooter;
            targetData.InclineRadians = InclineRadians;
            targetData.Offset = Offset;
            targetData.SetCameraPosition(eye, CameraData.ThirdPersonShooter.Distance);
            return MovementStrategyState.RequestEnd;
        }
    }
}
