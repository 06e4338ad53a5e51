/*
 * Connects transform properties to the shared expression editor. Typed text becomes a
 * transform-set expression generator that produces a complete transform.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.TransformProp;
using TransformProp = Velletra.Comm.Prop.TransformProp;

namespace Velletra.UI.Content{
	public class TransformExpressionEditor : AExpressionEditor<TransformProp.TransformComplete, TransformProp.TransformGeneratorMetadata>
	{
		protected override IGenerator<TransformComplete> ConstructTypedExpressionGenerator(string inputValue) => new TransformSetGeneratorExpression(inputValue);
	}
}
