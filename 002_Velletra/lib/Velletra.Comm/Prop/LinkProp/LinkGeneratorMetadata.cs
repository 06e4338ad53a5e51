/*
 * Generator metadata for link properties, which adds their editing settings.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.LinkProp
{
    public class LinkGeneratorMetadata : GeneratorMetadata
    {
        public LinkEditingMetadata Edit { get; set; }
    }
}
