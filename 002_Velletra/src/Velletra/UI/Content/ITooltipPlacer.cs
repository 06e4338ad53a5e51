using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content {
	/// <summary>
	/// An interface to be inherited by an object responsible for reserving screen space for tooltips.
	/// Any object requesting placement of a tooltip can leverage an object inheriting from this interface.
	/// </summary>
	public interface ITooltipPlacer {
		void PlaceTooltip(IReadonlySetting<string> tooltip);
		/// <summary>
		/// Pass the same setting given to PlaceTooltip, since it is the only handle identifying the
		/// tooltip.
		/// </summary>
		void TryRemoveTooltip(IReadonlySetting<string> tooltip);
	}
}
