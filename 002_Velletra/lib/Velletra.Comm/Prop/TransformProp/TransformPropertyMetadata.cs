/*
 * Describes a transform property for editors and turns that description into transform generator
 * metadata.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    public class TransformPropertyMetadata : PropertyMetadata
    {
        public TransformEditingMetadata Edit { get; set; } = new TransformEditingMetadata();

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new TransformGeneratorMetadata { Edit = Edit });
        }
    }
}
