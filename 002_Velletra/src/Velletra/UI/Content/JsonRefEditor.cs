/*
 * Reference editor for JSON object generators: only JsonGeneratorRef values fill the text field,
 * and each edited id produces a new JsonGeneratorRef.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Math;
using Velletra.Comm.Prop.JsonProp;
using System.Text.Json.Nodes;

namespace Velletra.UI.Content 
{
    public class JsonRefEditor : ARefEditor<JsonObject, JsonGeneratorMetadata>
    {
        protected override bool IsApplicableGenerator(IGenerator<JsonObject> newvalue, out PropertyId val)
        {
            if (newvalue is JsonGeneratorRef s)
            {
                val = s.Ref;
                return true;
            }

            // Ignored by the base class on a false return; Empty just gives the out parameter a
            // value.
            val = PropertyId.Empty;
            return false;
        }

        protected override IGenerator<JsonObject> ConstructTypedRefGenerator(PropertyId inputValue)
            => new JsonGeneratorRef(inputValue);
    }
}
