/*
 * Expression editor for scalar generators: each expression the user types that parses becomes a
 * ScalarGeneratorExpression yielding a double.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Math;
using Velletra.Base.Collections;

namespace Velletra.UI.Content 
{
    public class ScalarExpressionEditor : AExpressionEditor<double, ScalarGeneratorMetadata>
    {
        protected override IGenerator<double> ConstructTypedExpressionGenerator(string inputValue)
            => new ScalarGeneratorExpression(inputValue);
    }
}
