using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Keeps the focus point on a target (the followed body), keeping the view; runs while <see cref="Continue"/>.</summary>
    public class MaintainFocusCamera : ACameraMovementStrategyDirect
    {
        public bool Continue = true;
        public Float3 TargetFocus;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.FocusPoint = TargetFocus;
            return Continue ? MovementStrategyState.Running : MovementStrategyState.RequestEnd;
        }
    }
}
