/*
 * Holds a JsonObject value, with synchronisation from its base class; the only JSON-specific part
 * is the editor model.
 */
using System.Text.Json.Nodes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.JsonProp
{
    /// <summary>A synchronised JSON object property (see <see cref="AProperty{T}"/>).</summary>
    public class JsonProperty : AProperty<JsonObject>, IJsonProperty
    {
        public JsonProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
        }

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            // Pairs the JsonObject value type with JsonGeneratorMetadata, so editors use the JSON
            // editing settings.
            return GeneratorEditingModel<JsonObject, JsonGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
