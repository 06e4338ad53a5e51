using UnityEngine;

namespace Velletra.UI.Content
{
	/// <summary>
	/// Any objects that have functions to handle the positioning of dialogs will inherit from this interface and can then be used within components that need to create dialogs.
	/// </summary>
	public interface IDialogPlacer
	{
		bool DialogsOpen { get; }
		/// <summary>
		/// Keep the id to pass to RemoveDialogById later. A scrim is used unless useScrim is false.
		/// </summary>
		void AddDialog(GameObject dialog, string id, bool useScrim = true, System.Action<GameObject> onCreate = null);
		void RemoveDialogById(string id);
		void CloseAllDialogs();
	}
}
