/*
 * Expression editor for link generators, whose values are PropertyId; each expression that parses
 * becomes a LinkGeneratorExpression for the base class to report and commit.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Math;
using Velletra.Base.Collections;
using Velletra.Comm.Prop.LinkProp;

namespace Velletra.UI.Content 
{
    public class LinkExpressionEditor : AExpressionEditor<PropertyId, LinkGeneratorMetadata>
    {
        protected override IGenerator<PropertyId> ConstructTypedExpressionGenerator(string inputValue)
            => new LinkGeneratorExpression(inputValue);
    }
}
