/*
 * Blends the eye and focus point from the starting camera toward a view of LookAtPoint from
 * LookDistance back along LookAtDirection.
 */
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Glides to look at a point along a direction from a distance.</summary>
    public class SmoothedZoomToLookAtCameraMovement : ATimedCameraMovement
    {
        public Float3 LookAtPoint;
        public Float3 LookAtDirection = Float3.ZAxis;
        public float LookDistance = 2f;

        protected override void Blend(CameraData from, CameraData target, float s)
        {
            float len = LookAtDirection.Magnitude();
            // A near-zero direction falls back to the starting forward vector.
            var dir = len < 1e-6f ? from.Forward : LookAtDirection / len;
            var eye = LookAtPoint - dir * LookDistance;
            // s 0 keeps the starting view; s 1 reaches the target view.
            target.SetLookAt(Interp.Lerp(from.EyePosition, eye, s), Interp.Lerp(from.FocusPoint, LookAtPoint, s));
        }
    }
}
