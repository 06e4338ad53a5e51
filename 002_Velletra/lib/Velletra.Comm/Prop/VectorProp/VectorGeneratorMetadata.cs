/*
 * Generator metadata for vector properties, which adds their editing settings.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.VectorProp
{
    public class VectorGeneratorMetadata : GeneratorMetadata
    {
        public VectorEditingMetadata Edit { get; set; }
    }
}
