using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Follows a moving eye and focus, closing a share of the gap each second; while
    /// <see cref="Continue"/> is false it ends once it has caught up.
    /// </summary>
    public class SmoothedQlerpFollowCamera : ACameraMovementStrategyDirect
    {
        public bool Continue = true;
        public float InterpRateFocusPerSecond = 5f;
        public float InterpRateEyePerSecond = 5f;
        public Float3 TargetEye;
        public Float3 TargetFocus;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var eye = CameraTools.ApproachExponential(targetData.EyePosition, TargetEye, InterpRateEyePerSecond, timestep);
            var focus = CameraTools.ApproachExponential(targetData.FocusPoint, TargetFocus, InterpRateFocusPerSecond, timestep);
            targetData.SetLookAt(eye, focus);
            bool caughtUp = Float3.Distance(eye, TargetEye) < 0.001f && Float3.Distance(focus, TargetFocus) < 0.001f;
            return Continue || !caughtUp ? MovementStrategyState.Running : MovementStrategyState.RequestEnd;
        }
    }
}
