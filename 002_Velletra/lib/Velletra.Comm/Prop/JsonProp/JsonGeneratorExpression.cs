/*
 * Evaluates a JS expression through the base evaluator and turns the result into a JsonObject by
 * round-tripping it through JSON text.
 */
using Jint;
using Jint.Native;
using Jint.Native.Json;
using System;
using System.Text.Json.Nodes;
using Velletra.Comm.Prop.ExpressionEval;

namespace Velletra.Comm.Prop.JsonProp
{
    /// <summary>A JSON object computed by a JS expression.</summary>
    public class JsonGeneratorExpression : AExpressionEvaluator<JsonObject>
    {
        public JsonGeneratorExpression(string jsFunction) : base(jsFunction)
        {
        }

        protected override JsonObject FromJs(Engine engine, JsValue value)
        {
            // Jint's own serializer writes the JS value as JSON text, such as {"a":1}, which
            // System.Text.Json can then parse.
            var text = new JsonSerializer(engine).Serialize(value).ToString();
            if (JsonNode.Parse(text) is JsonObject obj)
                return obj;
            // Arrays, numbers and strings parse to other node types, and "null" parses to null, so
            // all of them end here.
            throw new InvalidOperationException($"The expression gave {text}, not a JSON object");
        }
    }
}
