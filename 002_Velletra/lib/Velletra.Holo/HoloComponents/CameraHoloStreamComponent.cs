using Velletra.Base.Math;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A camera in the content whose view is streamed to spectators.
    /// </summary>
    public class CameraHoloStreamComponent : HoloStreamComponent
    {
        public Int2 StreamResolution = new Int2(800, 600);
        public int StreamFrameRate = 15;
        public bool UseActiveCameraAspectRatio;
        public float FieldOfViewDegrees = 60f;
    }
}
