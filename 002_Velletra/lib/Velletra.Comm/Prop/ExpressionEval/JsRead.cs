using System;
using Jint;
using Jint.Native;
using Jint.Runtime;

namespace Velletra.Comm.Prop.ExpressionEval
{
    /// <summary>Reads numbers out of expression results: {x:..} objects, [..] arrays or plain numbers.</summary>
    public static class JsRead
    {
        /// <summary>
        /// The component <paramref name="name"/> (of an object) or <paramref name="index"/> (of an array);
        /// <paramref name="fallback"/> when it is missing.
        /// </summary>
        public static float Component(JsValue value, string name, int index, float fallback)
        {
            JsValue c;
            if (value.IsArray())
            {
                var arr = value.AsArray();
                c = index < arr.Length ? arr[(uint)index] : JsValue.Undefined;
            }
            else if (value.IsObject())
                c = value.AsObject().Get(name);
            else
                throw new InvalidOperationException($"Expected an object or array, the expression gave {value}");
            return c.IsUndefined() || c.IsNull() ? fallback : (float)TypeConverter.ToNumber(c);
        }
    }
}
