/*
 * Turns the result of a JS expression into a bool; running the expression is left to
 * AExpressionEvaluator.
 */
using Jint;
using Jint.Native;
using Jint.Runtime;
using Velletra.Comm.Prop.ExpressionEval;

namespace Velletra.Comm.Prop.BoolProp
{
    /// <summary>A true/false value computed by a JS expression.</summary>
    public class BooleanGeneratorExpression : AExpressionEvaluator<bool>
    {
        public BooleanGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override bool FromJs(Engine engine, JsValue value)
        {
            // JavaScript truthiness applies: 0, the empty string, null, undefined and NaN give
            // false.
            return TypeConverter.ToBoolean(value);
        }
    }
}
