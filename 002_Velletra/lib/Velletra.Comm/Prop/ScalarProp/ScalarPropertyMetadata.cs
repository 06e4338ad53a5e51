/*
 * Describes a number property for editors and converts that description into scalar generator
 * metadata.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ScalarProp
{
    public class ScalarPropertyMetadata : PropertyMetadata
    {
        public ScalarEditingMetadata Edit { get; set; } = new ScalarEditingMetadata();

        public static ScalarPropertyMetadata New(string name, PropertyCategory category, ScalarEditingMetadata edit = null)
        {
            // A null edit argument is replaced by fresh defaults, so Edit is not null on an
            // instance made by New.
            return new ScalarPropertyMetadata { Name = name, Category = category, Edit = edit ?? new ScalarEditingMetadata() };
        }

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new ScalarGeneratorMetadata { Edit = Edit });
        }
    }
}
