namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Moves the eye toward (negative) or away from the focus point by a distance, once.</summary>
    public class DollyByDistanceCameraMovement : ACameraMovementStrategy
    {
        public float DeltaDistance;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.Distance = System.Math.Max(CameraData.MinDistance, targetData.Distance + DeltaDistance);
            return MovementStrategyState.RequestEnd;
        }
    }
}
