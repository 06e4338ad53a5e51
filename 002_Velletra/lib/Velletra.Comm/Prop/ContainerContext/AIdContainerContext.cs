namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>A context that marks the node at <see cref="Id"/> as a certain kind of object node.</summary>
    public abstract class AIdContainerContext : IPropertyContainerContext
    {
        protected AIdContainerContext(PropertyId id)
        {
            Id = id;
        }

        public PropertyId Id { get; }
    }
}
