namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The focus locus data of its parent node.
    /// </summary>
    public class FocusLocusHoloComponent : DataHoloComponent<FocusLocusData>
    {
    }
}
