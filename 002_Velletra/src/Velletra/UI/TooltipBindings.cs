/*
 * Binds a tooltip setting to its text and to a flag that is true only when that text is neither
 * null nor empty.
 */
using Velletra.Base.Settings;

namespace Velletra.UI
{
	public class TooltipBindings : MenuBindingsAttachment
	{
		public void Setup(IReadonlySetting<string> tooltip)
		{
			strings["TooltipText"] = tooltip;
			bools["HasText"] = tooltip.Translating(tip => !string.IsNullOrEmpty(tip));
		}
	}
}
