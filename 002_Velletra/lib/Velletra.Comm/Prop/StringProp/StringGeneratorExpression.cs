using Jint;
using Jint.Native;
using Jint.Runtime;
using Velletra.Comm.Prop.ExpressionEval;

namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>A text computed by a JS expression.</summary>
    public class StringGeneratorExpression : AExpressionEvaluator<string>
    {
        public StringGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override string FromJs(Engine engine, JsValue value)
        {
            return value.IsNull() || value.IsUndefined() ? "" : TypeConverter.ToString(value);
        }
    }
}
