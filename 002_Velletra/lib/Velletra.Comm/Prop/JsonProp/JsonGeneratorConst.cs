/*
 * Wraps a fixed JsonObject as a generator, handing it unchanged to the base constant generator.
 */
using System.Text.Json.Nodes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.JsonProp
{
    /// <summary>A constant JSON object.</summary>
    public class JsonGeneratorConst : AGeneratorConst<JsonObject>
    {
        public JsonGeneratorConst(JsonObject value) : base(value)
        {
        }
    }
}
