/*
 * Turns the result of a JavaScript expression into a double, using the shared expression
 * evaluator.
 */
using Jint;
using Jint.Native;
using Jint.Runtime;
using Velletra.Comm.Prop.ExpressionEval;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>A number computed by a JS expression.</summary>
    public class ScalarGeneratorExpression : AExpressionEvaluator<double>
    {
        public ScalarGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override double FromJs(Engine engine, JsValue value)
        {
            // Uses JavaScript number conversion, so the text "2" gives 2 and undefined gives NaN.
            return TypeConverter.ToNumber(value);
        }
    }
}
