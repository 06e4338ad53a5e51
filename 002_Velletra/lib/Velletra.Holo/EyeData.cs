namespace Velletra.Holo
{
    /// <summary>
    /// An avatar eye that snaps to look at the viewer within a cut-off angle.
    /// </summary>
    public class EyeData : ComponentData
    {
        public bool UseAverageEyePos;
        public float CutoffAngle = 30f;
    }
}
