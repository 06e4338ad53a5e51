using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.Vector2Prop
{
    /// <summary>Metadata of a two-component vector property (for instance a texture scale).</summary>
    public class Vector2PropertyMetadata : PropertyMetadata
    {
        public Vector2EditingMetadata Edit { get; set; } = new Vector2EditingMetadata();

        public static Vector2PropertyMetadata New(string name, PropertyCategory category, Vector2EditingMetadata edit = null)
        {
            return new Vector2PropertyMetadata { Name = name, Category = category, Edit = edit ?? new Vector2EditingMetadata() };
        }

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new GeneratorMetadata());
        }
    }
}
