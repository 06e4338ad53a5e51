namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The solid surface data of its parent node.
    /// </summary>
    public class SolidSurfaceHoloComponent : DataHoloComponent<SolidSurfaceData>
    {
    }
}
