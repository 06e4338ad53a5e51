/*
 * Turns the result of a JavaScript expression into a string, using the shared expression
 * evaluator.
 */
using Jint;
using Jint.Native;
using Jint.Runtime;
namespace Velletra.Comm.Prop.ExpressionEval
{
    /// <summary>A text computed by a JS expression.</summary>
    public class StringGeneratorExpression : AExpressionEvaluator<string>
    {
        public StringGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override string FromJs(Engine engine, JsValue value)
        {
            // Null or undefined gives an empty string rather than the words "null" or "undefined".
            // Other values use JavaScript string conversion.
            return value.IsNull() || value.IsUndefined() ? "" : TypeConverter.ToString(value);
        }
    }
}
