using System;
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Follows a moving eye and focus smoothly. Each rate is the share of the gap still left after
    /// one second (0.01: 99% of it closed within a second); while <see cref="Continue"/> is false it
    /// ends once it has caught up.
    /// </summary>
    public class SmoothedQlerpFollowCamera : ACameraMovementStrategyDirect
    {
        public bool Continue = true;
        public float InterpRateFocusPerSecond = 0.01f;
        public float InterpRateEyePerSecond = 0.01f;
        public Float3 TargetEye;
        public Float3 TargetFocus;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            var eye = Interp.Lerp(targetData.EyePosition, TargetEye, 1f - MathF.Pow(InterpRateEyePerSecond, timestep));
            var focus = Interp.Lerp(targetData.FocusPoint, TargetFocus, 1f - MathF.Pow(InterpRateFocusPerSecond, timestep));
            targetData.SetLookAt(eye, focus);
            bool caughtUp = Float3.Distance(eye, TargetEye) < 0.001f && Float3.Distance(focus, TargetFocus) < 0.001f;
            return Continue || !caughtUp ? MovementStrategyState.Running : MovementStrategyState.RequestEnd;
        }
    }
}
