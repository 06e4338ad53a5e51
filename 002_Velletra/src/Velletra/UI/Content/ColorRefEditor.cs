/*
 * Reference editor for colour generators: only a ColorGeneratorRef fills the text field, and each
 * decoded id becomes a new ColorGeneratorRef.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Math;
using Velletra.Comm.Prop.ColorProp;

namespace Velletra.UI.Content 
{
    public class ColorRefEditor : ARefEditor<Color4F, ColorGeneratorMetadata>
    {
        protected override bool IsApplicableGenerator(IGenerator<Color4F> newvalue, out PropertyId val)
        {
            if (newvalue is ColorGeneratorRef s)
            {
                val = s.Ref;
                return true;
            }

            // The base class ignores val when false is returned, so Empty only gives the out
            // parameter a value.
            val = PropertyId.Empty;
            return false;
        }

        protected override IGenerator<Color4F> ConstructTypedRefGenerator(PropertyId inputValue)
            => new ColorGeneratorRef(inputValue);
    }
}
