using Velletra.Base.Settings;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Keeps moving along the view axes at the given velocities (units per second) until removed.</summary>
    public class PanByViewContinuouslyCameraMovement : ACameraMovementStrategy
    {
        public float ForwardVelocity;
        public float RightVelocity;
        public float UpVelocity;
        public IReadonlySetting<bool> Boost;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            float k = timestep * (Boost?.Value == true ? BoostMultiplier : 1f);
            targetData.FocusPoint += (targetData.Forward * ForwardVelocity + targetData.Right * RightVelocity + targetData.Up * UpVelocity) * k;
            return MovementStrategyState.Running;
        }
    }
}
