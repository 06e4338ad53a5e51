namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Marks the import transform node between an object and its holo root.</summary>
    public class ImportTransformPropertyContainerContext : AIdContainerContext
    {
        public ImportTransformPropertyContainerContext(PropertyId id) : base(id)
        {
        }
    }
}
