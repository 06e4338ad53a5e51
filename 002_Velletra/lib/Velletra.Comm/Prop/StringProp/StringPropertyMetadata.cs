/*
 * Describes a text property for editors and turns that description into string generator metadata.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.StringProp
{
    public class StringPropertyMetadata : PropertyMetadata
    {
        public StringEditingMetadata Edit { get; set; } = new StringEditingMetadata();

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new StringGeneratorMetadata { Edit = Edit });
        }
    }
}
