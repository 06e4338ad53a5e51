/*
 * Connects vector properties to the shared reference editor. It reads the property id from a
 * vector reference generator, or wraps an entered id in a new one.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using VectorProp = Velletra.Comm.Prop.VectorProp;

namespace Velletra.UI.Content
{
	public class VectorRefEditor : ARefEditor<Float4, VectorProp.VectorGeneratorMetadata>
	{
		protected override bool IsApplicableGenerator(IGenerator<Float4> newvalue, out PropertyId val)
		{
			if (newvalue is not VectorProp.VectorGeneratorRef r)
			{
				// Constants, expressions and other generators give an empty id and false.
				val = PropertyId.Empty;
				return false;
			}

			val = r.Ref;
			return true;
		}

		protected override IGenerator<Float4> ConstructTypedRefGenerator(PropertyId inputValue) => new VectorProp.VectorGeneratorRef(inputValue);
	}
}
