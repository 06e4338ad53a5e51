using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Glides eye and focus from where they are to <see cref="TargetEye"/> and <see cref="TargetFocus"/>.</summary>
    public class SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement : ATimedCameraMovement
    {
        public Float3 TargetFocus;
        public Float3 TargetEye;

        protected override void Blend(CameraData from, CameraData target, float s)
        {
            target.SetLookAt(Interp.Lerp(from.EyePosition, TargetEye, s), Interp.Lerp(from.FocusPoint, TargetFocus, s));
        }
    }
}
