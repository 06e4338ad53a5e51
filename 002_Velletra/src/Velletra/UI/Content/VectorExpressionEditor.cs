/*
 * Connects vector properties to the shared expression editor by wrapping the typed text in a
 * vector expression generator that yields a Float4.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using VectorProp = Velletra.Comm.Prop.VectorProp;

namespace Velletra.UI.Content
{
	public class VectorExpressionEditor : AExpressionEditor<Float4, VectorProp.VectorGeneratorMetadata>
	{
		protected override IGenerator<Float4> ConstructTypedExpressionGenerator(string inputValue) => new VectorGeneratorExpression(inputValue);
	}
}
