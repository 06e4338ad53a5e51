namespace Velletra.Holo
{
    /// <summary>
    /// One typed component of a .holo document; <see cref="HoloRoot"/> assigns its identifier.
    /// </summary>
    public interface IHoloStreamComponent
    {
        HoloComponentIdentifier ComponentId { get; set; }
    }
}
