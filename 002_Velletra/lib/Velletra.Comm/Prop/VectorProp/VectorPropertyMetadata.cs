/*
 * Describes a vector property and carries its editor hints into the generator metadata that the
 * editing model reads.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.VectorProp
{
    public class VectorPropertyMetadata : PropertyMetadata
    {
        public VectorEditingMetadata Edit { get; set; } = new VectorEditingMetadata();

        public static VectorPropertyMetadata New(string name, PropertyCategory category, VectorEditingMetadata edit = null)
        {
            // A null edit is replaced with empty hints, so Edit is not null right after New.
            return new VectorPropertyMetadata { Name = name, Category = category, Edit = edit ?? new VectorEditingMetadata() };
        }

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            // The same Edit instance is handed on, not a copy of it.
            return FillGeneratorMetadata(new VectorGeneratorMetadata { Edit = Edit });
        }
    }
}
