/*
 * Describes a colour property for editors and turns that description into colour generator
 * metadata that carries the same colour editing hints.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ColorProp
{
    public class ColorPropertyMetadata : PropertyMetadata
    {
        public ColorEditingMetadata Edit { get; set; } = new ColorEditingMetadata();

        public static ColorPropertyMetadata New(string name, PropertyCategory category, ColorEditingMetadata edit = null)
        {
            // A null edit argument still gets a fresh ColorEditingMetadata, so New never leaves
            // Edit null.
            return new ColorPropertyMetadata { Name = name, Category = category, Edit = edit ?? new ColorEditingMetadata() };
        }

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            // The generator metadata receives this same Edit instance, not a copy.
            return FillGeneratorMetadata(new ColorGeneratorMetadata { Edit = Edit });
        }
    }
}
