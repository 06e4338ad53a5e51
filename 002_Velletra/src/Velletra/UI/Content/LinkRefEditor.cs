/*
 * Reference editor for link generators: a LinkGeneratorRef puts its referenced PropertyId in the
 * field, and an edited id becomes a new LinkGeneratorRef.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Math;
using Velletra.Comm.Prop.LinkProp;

namespace Velletra.UI.Content 
{
    public class LinkRefEditor : ARefEditor<PropertyId, LinkGeneratorMetadata>
    {
        protected override bool IsApplicableGenerator(IGenerator<PropertyId> newvalue, out PropertyId val)
        {
            if (newvalue is LinkGeneratorRef s)
            {
                val = s.Ref;
                return true;
            }

            // Other generator kinds leave the field as it is; Empty only fills the out parameter.
            val = PropertyId.Empty;
            return false;
        }

        protected override IGenerator<PropertyId> ConstructTypedRefGenerator(PropertyId inputValue)
            => new LinkGeneratorRef(inputValue);
    }
}
