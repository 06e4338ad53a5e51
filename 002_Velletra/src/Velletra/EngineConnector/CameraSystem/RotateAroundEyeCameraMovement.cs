namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Turns the view around the eye by the given angles, once.</summary>
    public class RotateAroundEyeCameraMovement : ACameraMovementStrategy
    {
        public float AzimuthRadians;
        public float InclineRadians;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.RotateAroundEye(AzimuthRadians, InclineRadians);
            return MovementStrategyState.RequestEnd;
        }
    }
}
