/*
 * A number generator that follows another number property. The base class resolves the target by
 * id through the scalar-specific search below.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>Follows another number property.</summary>
    public class ScalarGeneratorRef : AGeneratorRef<double>
    {
        public ScalarGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<double> FindTarget(PropertySetManager start, PropertyId id)
        {
            return start.SearchForScalarProperty(id);
        }
    }
}
