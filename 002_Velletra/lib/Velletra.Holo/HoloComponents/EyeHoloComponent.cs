namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The eye data of its parent node.
    /// </summary>
    public class EyeHoloComponent : DataHoloComponent<EyeData>
    {
    }
}
