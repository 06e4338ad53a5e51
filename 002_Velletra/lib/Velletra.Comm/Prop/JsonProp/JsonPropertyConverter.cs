using System;
using System.Text.Json.Nodes;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.JsonProp
{
    /// <summary>Turns JSON generators into the form they travel in inside operations, and back.</summary>
    public static class JsonPropertyConverter
    {
        /// <summary>
        /// The operation form of <paramref name="generator"/>; <paramref name="rewrite"/> (may be null) is applied to every
        /// generator first, for instance to make references relative to a copied object.
        /// </summary>
        public static JsonPropertyValue ToPb(this IGenerator<JsonObject> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<JsonObject> ?? generator;
            switch (generator?.Unwrap())
            {
                case JsonGeneratorConst c:
                    return new JsonPropertyValue { ConstantJson = c.Value?.ToJsonString() ?? "{}" };
                case JsonGeneratorRef r:
                    return new JsonPropertyValue { Ref = r.Ref.ToPb() };
                case JsonGeneratorExpression e:
                    return new JsonPropertyValue { Expr = e.JsFunction };
                default:
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries.</summary>
        public static IGenerator<JsonObject> FromPb(JsonPropertyValue pb)
        {
            switch (pb?.ValueCase ?? JsonPropertyValue.ValueOneofCase.None)
            {
                case JsonPropertyValue.ValueOneofCase.ConstantJson:
                    return new JsonGeneratorConst(JsonNode.Parse(pb.ConstantJson) as JsonObject ?? new JsonObject());
                case JsonPropertyValue.ValueOneofCase.Ref:
                    return new JsonGeneratorRef(pb.Ref.FromPb());
                case JsonPropertyValue.ValueOneofCase.Expr:
                    return new JsonGeneratorExpression(pb.Expr);
                default:
                    throw new ArgumentException("The JSON value in the operation is empty");
            }
        }
    }
}
