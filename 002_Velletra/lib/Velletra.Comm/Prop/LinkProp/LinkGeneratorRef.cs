/*
 * A link generator that follows another link property. The base class resolves the target by id
 * through the link-specific search below.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>Follows another link (property id) property.</summary>
    public class LinkGeneratorRef : AGeneratorRef<PropertyId>
    {
        public LinkGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<PropertyId> FindTarget(PropertySetManager start, PropertyId id)
        {
            return start.SearchForLinkProperty(id);
        }
    }
}
