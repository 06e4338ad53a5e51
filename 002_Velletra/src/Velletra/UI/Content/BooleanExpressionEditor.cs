/*
 * Makes the expression editor work with booleans by turning the entered text into a
 * BooleanGeneratorExpression.
 */
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;

namespace Velletra.UI.Content
{
    public class BooleanExpressionEditor : AExpressionEditor<bool, BooleanGeneratorMetadata>
    {
        protected override IGenerator<bool> ConstructTypedExpressionGenerator(string inputValue)
        {
            return new BooleanGeneratorExpression(inputValue);
        }
    }
}
