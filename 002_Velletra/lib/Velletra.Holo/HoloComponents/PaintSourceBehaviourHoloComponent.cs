namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The paint source data of its parent node.
    /// </summary>
    public class PaintSourceBehaviourHoloComponent : DataHoloComponent<PaintSourceData>
    {
    }
}
