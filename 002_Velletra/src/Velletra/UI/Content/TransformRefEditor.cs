/*
 * Connects transform properties to the shared reference editor. It reads the property id from a
 * transform-set reference generator, or wraps an entered id in a new one.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.TransformProp;
using TransformProp = Velletra.Comm.Prop.TransformProp;

namespace Velletra.UI.Content
{
	public class TransformRefEditor : ARefEditor<TransformProp.TransformComplete, TransformProp.TransformGeneratorMetadata>
	{
		protected override bool IsApplicableGenerator(IGenerator<TransformComplete> newvalue, out PropertyId val)
		{
			if (newvalue is not TransformSetGeneratorRef r)
			{
				// Constants, expressions and other generator kinds give an empty id and false, so
				// they are not read as references.
				val = PropertyId.Empty;
				return false;
			}

			val = r.Ref;
			return true;
		}

		protected override IGenerator<TransformComplete> ConstructTypedRefGenerator(PropertyId inputValue) => new TransformSetGeneratorRef(inputValue);
	}
}
