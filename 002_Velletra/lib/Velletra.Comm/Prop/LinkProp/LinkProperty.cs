/*
 * A property whose value is a property id. Synchronisation comes from its base class, and its
 * editor model uses link generator metadata.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>A synchronised link (property id) property (see <see cref="AProperty{T}"/>).</summary>
    public class LinkProperty : AProperty<PropertyId>, ILinkProperty
    {
        public LinkProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
        }

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            // Pairs the PropertyId value type with LinkGeneratorMetadata for the editor.
            return GeneratorEditingModel<PropertyId, LinkGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
