/*
 * Connects string properties to the shared expression editor. The editor passes the typed text
 * here, and this class wraps it in a string expression generator.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using StringProp = Velletra.Comm.Prop.StringProp;

namespace Velletra.UI.Content
{
	public class StringExpressionEditor : AExpressionEditor<string, StringProp.StringGeneratorMetadata>
	{
		protected override IGenerator<string> ConstructTypedExpressionGenerator(string inputValue) => new StringGeneratorExpression(inputValue);
	}
}
