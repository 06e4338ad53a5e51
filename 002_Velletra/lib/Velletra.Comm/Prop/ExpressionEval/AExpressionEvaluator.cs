using System;
using System.Collections.Generic;
using Esprima;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ExpressionEval
{
    /// <summary>
    /// The base of the JS expression generators. The expression is a script whose completion value is the
    /// property's value; it reads other properties with <c>prop("path")</c> (absolute, or relative to the
    /// container of the property it is assigned to) and is evaluated again whenever one of them changes.
    /// </summary>
    public abstract class AExpressionEvaluator
    {
        protected AExpressionEvaluator(string jsFunction)
        {
            JsFunction = jsFunction ?? "";
        }

        public string JsFunction { get; }

        /// <summary>Throws Esprima's <see cref="ParserException"/> when <paramref name="js"/> is not valid JavaScript.</summary>
        public static void CheckExpressionValidityOrThrow(string js)
        {
            if (string.IsNullOrWhiteSpace(js))
                throw new ParserException("The expression is empty");
            new JavaScriptParser().ParseScript(js);
        }

        public override string ToString()
        {
            return $"{GetType().Name}({JsFunction})";
        }

        /// <summary>Turns a property value into the JS value the expression sees.</summary>
        internal static JsValue ToJs(Engine engine, object value)
        {
            switch (value)
            {
                case null:
                    return JsValue.Null;
                case PropertyId id:
                    return new JsString(id.ToString());
                case Float4 f:
                    return JsValue.FromObject(engine, new Dictionary<string, object> { { "x", f.x }, { "y", f.y }, { "z", f.z }, { "w", f.w } });
                case Color4F c:
                    return JsValue.FromObject(engine, new Dictionary<string, object> { { "r", c.r }, { "g", c.g }, { "b", c.b }, { "a", c.a } });
                case System.Text.Json.Nodes.JsonNode node:
                    return new JsonParser(engine).Parse(node.ToJsonString());
                default:
                    return JsValue.FromObject(engine, value);
            }
        }
    }
}
