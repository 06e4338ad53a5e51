using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Holds the camera exactly at an eye, focus and offset (another user's view); runs while <see cref="Continue"/>.</summary>
    public class DirectFollowCamera : ACameraMovementStrategyDirect
    {
        public bool Continue = true;
        public Float3 TargetOffset;
        public Float3 TargetEye;
        public Float3 TargetFocus;

        public override MovementStrategyState Execute(CameraData targetData, float timestep)
        {
            targetData.SetLookAt(TargetEye, TargetFocus);
            targetData.Offset = TargetOffset;
            return Continue ? MovementStrategyState.Running : MovementStrategyState.RequestEnd;
        }
    }
}
