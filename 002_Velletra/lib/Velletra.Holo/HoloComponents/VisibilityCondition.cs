namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// When one child of a switch node shows: a volume the camera must be in or out of.
    /// </summary>
    public class VisibilityCondition
    {
        public enum VisibilityMethodEnum
        {
            Always,
            Never,
            InsideSphericalVolume,
            OutsideSphericalVolume,
            InsideBox,
            OutsideBox,
            InsideOrientedBox,
            OutsideOrientedBox
        }

        public VisibilityMethodEnum VisibilityMethod;

        /// <summary>A Sphere, AxisAlignedBoundingBox or OrientedBox of Velletra.Base.Math.</summary>
        public object GeometricObject;
        public float DistanceThreshold;
    }
}
