/*
 * Turns the result of a JavaScript expression into a four-component vector, using the shared
 * expression evaluator.
 */
using Jint;
using Jint.Native;
using Velletra.Base.Math;

namespace Velletra.Comm.Prop.ExpressionEval
{
    /// <summary>A four-component vector computed by a JS expression.</summary>
    public class VectorGeneratorExpression : AExpressionEvaluator<Float4>
    {
        public VectorGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override Float4 FromJs(Engine engine, JsValue value)
        {
            // A plain number fills all four components, so 2 gives (2, 2, 2, 2).
            if (value.IsNumber())
            {
                var f = (float)value.AsNumber();
                return new Float4(f, f, f, f);
            }
            // Other results are read per component, named x to w with positions 0 to 3, and each
            // defaults to 0.
            return new Float4(JsRead.Component(value, "x", 0, 0), JsRead.Component(value, "y", 1, 0), JsRead.Component(value, "z", 2, 0), JsRead.Component(value, "w", 3, 0));
        }
    }
}
