using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Switches to the RPG third-person camera: focus on the avatar's head, the view offset behind it.</summary>
    public class ThirdPersonRPGCameraViewStrategy : ACameraMovementStrategy
    {
        public float InclineRadians = CameraData.ThirdPersonRPG.InclineRadians;
        public Float3 Offset = CameraData.ThirdPersonRPG.Offset;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var eye = targetData.EyePosition;
            targetData.CamType = CameraType.ThirdPersonRPG;
            targetData.InclineRadians = InclineRadians;
            targetData.Offset = Offset;
            targetData.SetCameraPosition(eye, CameraData.ThirdPersonRPG.Distance);
            return MovementStrategyState.RequestEnd;
        }
    }
}
