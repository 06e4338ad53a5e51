/*
 * Turns the result of a JS expression into a Color4F; running the expression is left to
 * AExpressionEvaluator.
 */
using Jint;
using Jint.Native;
using Velletra.Base.Math;
using Velletra.Comm.Prop.ExpressionEval;

namespace Velletra.Comm.Prop.ColorProp
{
    /// <summary>A colour computed by a JS expression.</summary>
    public class ColorGeneratorExpression : AExpressionEvaluator<Color4F>
    {
        public ColorGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override Color4F FromJs(Engine engine, JsValue value)
        {
            // Channels are read as r, g, b and a, or as positions 0 to 3. The last argument is 0
            // for the colour channels and 1 for alpha, so a result that gives only r, g and b gets
            // an alpha of 1.
            return new Color4F(JsRead.Component(value, "r", 0, 0), JsRead.Component(value, "g", 1, 0), JsRead.Component(value, "b", 2, 0), JsRead.Component(value, "a", 3, 1));
        }
    }
}
