/*
 * Expression editor for JSON object generators: each user expression that parses is wrapped in a
 * JsonGeneratorExpression, while the base class handles display, debouncing and the rejection of
 * text that does not parse.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Math;
using Velletra.Base.Collections;
using Velletra.Comm.Prop.JsonProp;
using System.Text.Json.Nodes;

namespace Velletra.UI.Content 
{
    public class JsonExpressionEditor : AExpressionEditor<JsonObject, JsonGeneratorMetadata>
    {
        protected override IGenerator<JsonObject> ConstructTypedExpressionGenerator(string inputValue)
            => new JsonGeneratorExpression(inputValue);
    }
}
