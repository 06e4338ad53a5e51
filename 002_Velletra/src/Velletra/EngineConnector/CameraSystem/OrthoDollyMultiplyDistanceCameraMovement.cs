/*
 * Scales the orthographic height in one step, exponentially in DeltaMultiplier.
 */
using System;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Scales the orthographic view height by 2^(DeltaMultiplier × step seconds), once.</summary>
    public class OrthoDollyMultiplyDistanceCameraMovement : ACameraMovementStrategy
    {
        public float DeltaMultiplier;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            // DeltaMultiplier 1 and a 0.5 s step multiply the height by √2 ≈ 1.41; negative values
            // shrink it, down to MinDistance at the least.
            targetData.OrthoHeight = System.Math.Max(CameraData.MinDistance, targetData.OrthoHeight * MathF.Pow(2f, DeltaMultiplier * timestep));
            return MovementStrategyState.RequestEnd;
        }
    }
}
