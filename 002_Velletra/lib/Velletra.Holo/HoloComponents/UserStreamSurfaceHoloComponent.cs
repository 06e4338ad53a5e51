namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The stream surface data of its parent node.
    /// </summary>
    public class UserStreamSurfaceHoloComponent : DataHoloComponent<UserStreamSurfaceData>
    {
    }
}
