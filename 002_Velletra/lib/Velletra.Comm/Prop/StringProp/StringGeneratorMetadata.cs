/*
 * Generator metadata for text properties, which adds their editing settings.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.StringProp
{
    public class StringGeneratorMetadata : GeneratorMetadata
    {
        public StringEditingMetadata Edit { get; set; }
    }
}
