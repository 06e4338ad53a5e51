/*
 * A text generator that follows another text property. The base class resolves the target by id
 * through the string-specific search below.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>Follows another text property.</summary>
    public class StringGeneratorRef : AGeneratorRef<string>
    {
        public StringGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<string> FindTarget(PropertySetManager start, PropertyId id)
        {
            return start.SearchForStringProperty(id);
        }
    }
}
