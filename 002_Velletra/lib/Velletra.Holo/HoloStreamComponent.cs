namespace Velletra.Holo
{
    /// <summary>
    /// Base of the concrete components: holds the identifier.
    /// </summary>
    public abstract class HoloStreamComponent : IHoloStreamComponent
    {
        public HoloComponentIdentifier ComponentId { get; set; }
    }
}
