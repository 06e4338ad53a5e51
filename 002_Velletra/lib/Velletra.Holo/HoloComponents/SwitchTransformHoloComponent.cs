namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The switch data of its parent node.
    /// </summary>
    public class SwitchTransformHoloComponent : DataHoloComponent<SwitchTransformData>
    {
    }
}
