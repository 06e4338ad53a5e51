/*
 * Expression editor for colour generators: each expression the user types that parses becomes a
 * ColorGeneratorExpression producing a Color4F.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Math;
using Velletra.Base.Collections;
using Velletra.Comm.Prop.ColorProp;

namespace Velletra.UI.Content 
{
    public class ColorExpressionEditor : AExpressionEditor<Color4F, ColorGeneratorMetadata>
    {
        protected override IGenerator<Color4F> ConstructTypedExpressionGenerator(string inputValue)
            => new ColorGeneratorExpression(inputValue);
    }
}
