using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.Vector2Prop
{
    /// <summary>Metadata of a two-component vector property (for instance a texture scale).</summary>
    public class Vector2PropertyMetadata : PropertyMetadata
    {
        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new GeneratorMetadata());
        }
    }
}
