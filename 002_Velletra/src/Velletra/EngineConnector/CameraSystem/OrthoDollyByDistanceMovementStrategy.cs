/*
 * Moves the orthographic height by DeltaDistance in a single step.
 */
namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Changes the orthographic view height by a distance, once.</summary>
    public class OrthoDollyByDistanceMovementStrategy : ACameraMovementStrategy
    {
        public float DeltaDistance;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            // The height never drops below CameraData.MinDistance: height 1 with DeltaDistance −5
            // gives MinDistance.
            targetData.OrthoHeight = System.Math.Max(CameraData.MinDistance, targetData.OrthoHeight + DeltaDistance);
            return MovementStrategyState.RequestEnd;
        }
    }
}
