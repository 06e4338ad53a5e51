using Velletra.Base.Settings;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Moves eye and focus along the view axes by the given changes, once; the changes are per
    /// 60 Hz frame, so the move scales with the frame's length.
    /// </summary>
    public class PanByViewCameraMovement : ACameraMovementStrategy
    {
        public float ForwardChange;
        public float RightChange;
        public float UpChange;
        public IReadonlySetting<bool> Boost;

        protected virtual float StepScale(float timestep) => timestep * 60f;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            float k = StepScale(timestep) * (Boost?.Value == true ? BoostMultiplier : 1f);
            targetData.FocusPoint += (targetData.Forward * ForwardChange + targetData.Right * RightChange + targetData.Up * UpChange) * k;
            return MovementStrategyState.RequestEnd;
        }
    }
}
