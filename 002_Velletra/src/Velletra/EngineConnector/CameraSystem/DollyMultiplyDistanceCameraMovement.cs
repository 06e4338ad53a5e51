using System;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Scales the eye's distance from the focus by 2^(DeltaMultiplier × step seconds), once.</summary>
    public class DollyMultiplyDistanceCameraMovement : ACameraMovementStrategy
    {
        public float DeltaMultiplier;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.Distance = System.Math.Max(CameraData.MinDistance, targetData.Distance * MathF.Pow(2f, DeltaMultiplier * timestep));
            return MovementStrategyState.RequestEnd;
        }
    }
}
