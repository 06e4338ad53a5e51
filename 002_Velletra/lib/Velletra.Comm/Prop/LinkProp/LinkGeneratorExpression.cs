/*
 * Turns the result of a JavaScript expression into a property id, using the shared expression
 * evaluator.
 */
using Jint;
using Jint.Native;
using Jint.Runtime;
using Velletra.Comm.Prop.ExpressionEval;

namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>A link (property id) computed by a JS expression.</summary>
    public class LinkGeneratorExpression : AExpressionEvaluator<PropertyId>
    {
        public LinkGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override PropertyId FromJs(Engine engine, JsValue value)
        {
            // Null or undefined yields the empty id. Any other value goes through JavaScript
            // string conversion, so the number 5 becomes id "5".
            return value.IsNull() || value.IsUndefined() ? PropertyId.Empty : new PropertyId(TypeConverter.ToString(value));
        }
    }
}
