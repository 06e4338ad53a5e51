using UnityEngine;

namespace Velletra.UI.Content
{
	/// <summary>
	/// Any objects that have functions to handle the positioning of context menus will inherit from this interface and can then be used within components that need to launch them.
	/// </summary>
	public interface IContextMenuPlacer
	{
		/// <summary>
		/// This flag and CloseContextMenu take no menu, so they refer to whichever menu the placer
		/// holds.
		/// </summary>
		bool ContextMenuOpen { get; }
		void PlaceContextMenu(GameObject contextMenu, bool transientMenu = false, bool openedThroughUi = false);
		void CloseContextMenu();
	}
}
