using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Glides the orthographic view's focus to a point and, when a height is given, its view height.</summary>
    public class OrthoSmoothedFocusOnObjectCameraMovement : ATimedCameraMovement
    {
        public Float3 TargetPosition;

        /// <summary>The view height to end at; 0 keeps it.</summary>
        public float TargetHeight;

        protected override void Blend(CameraData from, CameraData target, float s)
        {
            target.FocusPoint = Interp.Lerp(from.FocusPoint, TargetPosition, s);
            if (TargetHeight > 0f)
                target.OrthoHeight = Interp.Lerp(from.OrthoHeight, TargetHeight, s);
        }
    }
}
