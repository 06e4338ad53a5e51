/*
 * Generator metadata that also carries the colour editing hints.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ColorProp
{
    public class ColorGeneratorMetadata : GeneratorMetadata
    {
        public ColorEditingMetadata Edit { get; set; }
    }
}
