namespace Velletra.Base.Math
{
    /// <summary>
    /// The order in which Euler rotations combine, read as the matrix product left to right:
    /// YXZ is Ry · Rx · Rz, so z is applied first, then x, then y (Unity's Euler convention).
    /// </summary>
    public enum RotationOrderEnum
    {
        XYZ,
        XZY,
        YXZ,
        YZX,
        ZXY,
        ZYX,
    }
}
