namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Marks a part of a holo model ("transformpart", "meshpart", "text", "particles").</summary>
    public class HoloPartPropertyContainerContext : AIdContainerContext
    {
        public HoloPartPropertyContainerContext(PropertyId id, string partType) : base(id)
        {
            PartType = partType;
        }

        public string PartType { get; }
    }
}
