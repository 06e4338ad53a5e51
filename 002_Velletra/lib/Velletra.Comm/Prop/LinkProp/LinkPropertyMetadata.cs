/*
 * Describes a link property for editors and converts that description into link generator
 * metadata.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.LinkProp
{
    public class LinkPropertyMetadata : PropertyMetadata
    {
        public LinkEditingMetadata Edit { get; set; } = new LinkEditingMetadata();

        public static LinkPropertyMetadata New(string name, PropertyCategory category, LinkEditingMetadata edit = null)
        {
            // A null edit argument is replaced by fresh defaults, so Edit is not null on an
            // instance made by New.
            return new LinkPropertyMetadata { Name = name, Category = category, Edit = edit ?? new LinkEditingMetadata() };
        }

        public override GeneratorMetadata ToGeneratorMetadata()
        {
            return FillGeneratorMetadata(new LinkGeneratorMetadata { Edit = Edit });
        }
    }
}
