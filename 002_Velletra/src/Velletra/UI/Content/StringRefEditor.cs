/*
 * Connects string properties to the shared reference editor. It reads the property id from a
 * string reference generator, or wraps an entered id in a new one.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using StringProp = Velletra.Comm.Prop.StringProp;

namespace Velletra.UI.Content
{
	public class StringRefEditor : ARefEditor<string, StringProp.StringGeneratorMetadata>
	{
		protected override bool IsApplicableGenerator(IGenerator<string> newvalue, out PropertyId val)
		{
			if (newvalue is not StringProp.StringGeneratorRef r)
			{
				// Any other generator kind yields an empty id and false.
				val = PropertyId.Empty;
				return false;
			}

			val = r.Ref;
			return true;
		}

		protected override IGenerator<string> ConstructTypedRefGenerator(PropertyId inputValue) => new StringProp.StringGeneratorRef(inputValue);
	}
}
