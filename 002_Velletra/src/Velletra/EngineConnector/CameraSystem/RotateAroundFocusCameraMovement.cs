namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Orbits the eye around the focus point by the given angles, once.</summary>
    public class RotateAroundFocusCameraMovement : ACameraMovementStrategy
    {
        public float AzimuthRadians;
        public float InclineRadians;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.RotateAroundFocus(AzimuthRadians, InclineRadians);
            return MovementStrategyState.RequestEnd;
        }
    }
}
