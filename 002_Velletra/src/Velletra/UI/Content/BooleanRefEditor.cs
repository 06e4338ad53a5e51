/*
 * Lets the reference editor work with booleans: it reports the PropertyId of a
 * BooleanGeneratorRef, or PropertyId.Empty and false for anything else, and wraps a chosen id in a
 * new BooleanGeneratorRef.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.Gen;

namespace Velletra.UI.Content
{
    public class BooleanRefEditor : ARefEditor<bool, BooleanGeneratorMetadata>
    {
        protected override bool IsApplicableGenerator(IGenerator<bool> newvalue, out PropertyId val)
        {
            if (newvalue is BooleanGeneratorRef re)
            {
                val = re.Ref;
                return true;
            }

            val = PropertyId.Empty;
            return false;
        }

        protected override IGenerator<bool> ConstructTypedRefGenerator(PropertyId inputValue)
        {
            return new BooleanGeneratorRef(inputValue);
        }
    }
}
