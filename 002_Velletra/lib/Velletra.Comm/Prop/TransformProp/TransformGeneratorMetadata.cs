/*
 * Generator metadata for transform properties, which adds their editing settings.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    public class TransformGeneratorMetadata : GeneratorMetadata
    {
        public TransformEditingMetadata Edit { get; set; }
    }
}
