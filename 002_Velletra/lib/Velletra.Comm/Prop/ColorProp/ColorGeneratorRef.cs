/*
 * Makes a colour property follow another property: the base reference generator resolves the
 * stored id through FindTarget, which here searches from the given container for a colour
 * property.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ColorProp
{
    /// <summary>Follows another colour property.</summary>
    public class ColorGeneratorRef : AGeneratorRef<Color4F>
    {
        public ColorGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<Color4F> FindTarget(PropertySetManager start, PropertyId id)
        {
            return start.SearchForColorProperty(id);
        }
    }
}
