namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Marks the root node of a room object (its id is the object's id).</summary>
    public class RootObjectPropertyContainerContext : AIdContainerContext
    {
        public RootObjectPropertyContainerContext(PropertyId id) : base(id)
        {
        }
    }
}
