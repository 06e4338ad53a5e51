namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Something attached to a property node to say what the node stands for (a root object, a holo part, an asset...).</summary>
    public interface IPropertyContainerContext
    {
    }
}
