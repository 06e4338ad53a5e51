namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Marks the root of a loaded holo model's part tree.</summary>
    public class HoloRootPropertyContainerContext : AIdContainerContext
    {
        public HoloRootPropertyContainerContext(PropertyId id) : base(id)
        {
        }
    }
}
