using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    public class TransformPropertyMetadata : PropertyMetadata
    {
        public TransformEditingMetadata Edit { get; set; } = new TransformEditingMetadata();

        public static TransformPropertyMetadata New(string name, PropertyCategory category, TransformEditingMetadata edit = null)
        {
            return new TransformPropertyMetadata { Name = name, Category = category, Edit = edit ?? new TransformEditingMetadata() };
        }

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new TransformGeneratorMetadata { Edit = Edit });
        }
    }
}
