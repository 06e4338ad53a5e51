/*
 * A transform generator that follows another transform property. The base class resolves the
 * target by id through the transform-specific search below.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>Follows another transform property.</summary>
    public class TransformSetGeneratorRef : AGeneratorRef<TransformComplete>
    {
        public TransformSetGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<TransformComplete> FindTarget(PropertySetManager start, PropertyId id)
        {
            return start.SearchForTransformProperty(id);
        }
    }
}
