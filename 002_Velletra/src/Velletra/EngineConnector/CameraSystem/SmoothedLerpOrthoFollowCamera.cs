using System;
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Follows a moving focus with the orthographic view. The rate is the share of the gap still
    /// left after one second (0.01: 99% of it closed within a second).
    /// </summary>
    public class SmoothedLerpOrthoFollowCamera : ACameraMovementStrategyDirect
    {
        public bool Continue = true;
        public float InterpRateFocusPerSecond = 0.01f;
        public Float3 TargetFocus;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.FocusPoint = Interp.Lerp(targetData.FocusPoint, TargetFocus, 1f - MathF.Pow(InterpRateFocusPerSecond, timestep));
            bool caughtUp = Float3.Distance(targetData.FocusPoint, TargetFocus) < 0.001f;
            return Continue || !caughtUp ? MovementStrategyState.Running : MovementStrategyState.RequestEnd;
        }
    }
}
