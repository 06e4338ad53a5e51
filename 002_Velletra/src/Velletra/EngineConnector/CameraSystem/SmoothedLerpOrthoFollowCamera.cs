using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Follows a moving focus with the orthographic view, closing a share of the gap each second.</summary>
    public class SmoothedLerpOrthoFollowCamera : ACameraMovementStrategyDirect
    {
        public bool Continue = true;
        public float InterpRateFocusPerSecond = 5f;
        public Float3 TargetFocus;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.FocusPoint = CameraTools.ApproachExponential(targetData.FocusPoint, TargetFocus, InterpRateFocusPerSecond, timestep);
            bool caughtUp = Float3.Distance(targetData.FocusPoint, TargetFocus) < 0.001f;
            return Continue || !caughtUp ? MovementStrategyState.Running : MovementStrategyState.RequestEnd;
        }
    }
}
