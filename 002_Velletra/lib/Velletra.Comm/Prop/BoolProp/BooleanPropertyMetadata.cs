/*
 * Describes a bool property and turns that description into generator metadata with the same
 * editing settings.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.BoolProp
{
    public class BooleanPropertyMetadata : PropertyMetadata
    {
        public BooleanEditingMetadata Edit { get; set; } = new BooleanEditingMetadata();

        public static BooleanPropertyMetadata New(string name, PropertyCategory category, BooleanEditingMetadata edit = null)
        {
            // A null edit argument gets a fresh BooleanEditingMetadata, so New never returns an
            // instance whose Edit is null.
            return new BooleanPropertyMetadata { Name = name, Category = category, Edit = edit ?? new BooleanEditingMetadata() };
        }

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new BooleanGeneratorMetadata { Edit = Edit });
        }
    }
}
