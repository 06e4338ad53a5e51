namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The hide-in-AR data of its parent node.
    /// </summary>
    public class HideInArHoloComponent : DataHoloComponent<HideInArData>
    {
    }
}
