/*
 * Makes a bool property follow another bool property, found by its id.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.BoolProp
{
    /// <summary>Follows another true/false value property.</summary>
    public class BooleanGeneratorRef : AGeneratorRef<bool>
    {
        public BooleanGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<bool> FindTarget(PropertySetManager start, PropertyId id)
        {
            // The search starts at the given container; its rules belong to
            // SearchForBooleanProperty.
            return start.SearchForBooleanProperty(id);
        }
    }
}
