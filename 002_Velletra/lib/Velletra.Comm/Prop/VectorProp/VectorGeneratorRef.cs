/*
 * A vector generator that follows another four-component vector property. The base class resolves
 * the target through the vector-specific search below.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>Follows another four-component vector property.</summary>
    public class VectorGeneratorRef : AGeneratorRef<Float4>
    {
        public VectorGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<Float4> FindTarget(PropertySetManager start, PropertyId id)
        {
            return start.SearchForVectorProperty(id);
        }
    }
}
