namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The grabbable behaviour data of its parent node.
    /// </summary>
    public class GrabbableBehaviourHoloComponent : DataHoloComponent<GrabbableData>
    {
    }
}
