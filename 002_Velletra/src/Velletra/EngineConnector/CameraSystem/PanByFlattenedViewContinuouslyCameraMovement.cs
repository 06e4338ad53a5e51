/*
 * Moves the focus point every step by velocities along the flattened forward and right directions
 * and world up, until the strategy is removed.
 */
using Velletra.Base.Math;
using Velletra.Base.Settings;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Keeps moving over the ground and up at the given velocities (units per second) until removed.</summary>
    public class PanByFlattenedViewContinuouslyCameraMovement : ACameraMovementStrategy
    {
        public float ForwardVelocity;
        public float RightVelocity;
        public float UpVelocity;
        public IReadonlySetting<bool> Boost;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            // An unset Boost counts as off; when it is on, the step is scaled by BoostMultiplier.
            float k = timestep * (Boost?.Value == true ? BoostMultiplier : 1f);
            targetData.FocusPoint += (CameraTools.Flatten(targetData.Forward) * ForwardVelocity + CameraTools.Flatten(targetData.Right) * RightVelocity
                                      + Float3.YAxis * UpVelocity) * k;
            // Running keeps this strategy executing on later steps.
            return MovementStrategyState.Running;
        }
    }
}
