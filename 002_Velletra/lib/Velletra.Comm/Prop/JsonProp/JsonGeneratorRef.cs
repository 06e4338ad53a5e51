/*
 * FindTarget resolves the referenced id from the given property set, using the same JSON-typed
 * search that ApplyPropertyUpdate uses for JSON assignments.
 */
using System.Text.Json.Nodes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.JsonProp
{
    /// <summary>Follows another JSON object property.</summary>
    public class JsonGeneratorRef : AGeneratorRef<JsonObject>
    {
        public JsonGeneratorRef(PropertyId reference) : base(reference)
        {
        }

        protected override IPropertyValue<JsonObject> FindTarget(PropertySetManager start, PropertyId id)
        {
            return start.SearchForJsonProperty(id);
        }
    }
}
