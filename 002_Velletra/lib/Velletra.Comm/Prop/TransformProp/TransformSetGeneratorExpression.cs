/*
 * Builds a transform from the object that a JavaScript expression returns, reading position, Euler
 * rotation and scale as separate vectors.
 */
using Jint;
using Jint.Native;
using Velletra.Base.Math;
using Velletra.Comm.Prop.ExpressionEval;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform computed by a JS expression giving {pos:{x,y,z}, rot:{x,y,z} (Euler degrees), scale:{x,y,z}}.</summary>
    public class TransformSetGeneratorExpression : AExpressionEvaluator<TransformComplete>
    {
        public TransformSetGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override TransformComplete FromJs(Engine engine, JsValue value)
        {
            // The expression must return an object, because its pos, rot and scale fields are read
            // from it.
            var obj = value.AsObject();
            return new TransformComplete
            {
                startData = new TransformDataSRT(Read(obj.Get("pos"), 0), Read(obj.Get("rot"), 0), Read(obj.Get("scale"), 1))
            };
        }

        private static Float3 Read(JsValue v, float fallback)
        {
            // Null or undefined gives the fallback for all three components. Otherwise
            // JsRead.Component reads x, y and z, passing positions 0 to 2 and the same fallback.
            if (v.IsUndefined() || v.IsNull())
                return new Float3(fallback, fallback, fallback);
            return new Float3(JsRead.Component(v, "x", 0, fallback), JsRead.Component(v, "y", 1, fallback), JsRead.Component(v, "z", 2, fallback));
        }
    }
}
