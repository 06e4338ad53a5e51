using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
	/// <summary>
	/// Any objects that have functions to handle the positioning of popups will inherit from this interface and can then be used within components that need to create popups.
	/// </summary>
	public interface IPopupPlacer {

		bool PopupsOpen { get; }
		/// <summary>
		/// Unlike PopupsOpen this is a setting, so listeners can follow its changes.
		/// </summary>
		IReadonlySetting<bool> StackedPopupsOpen { get; }

		/// <summary>
		/// stacking chooses between the add and replace behaviour described below. onCreate and
		/// onClose receive the popup's GameObject.
		/// </summary>
		void CreatePopup(GameObject popup, bool stacking = false, bool scrimClosesPopup = true, Action<GameObject> onCreate = null, Action<GameObject> onClose = null);
		void CloseTopPopup();
		void CloseAllPopups();

		//Scenario: a user needs to save meta on an object -> we show the meta assignments popup (add popup not replace) -> then we show custom add entry popup (replace popup) -> user clicks add -> add object and close meta add
		// entry popup. Now we need to do one of two things: close the top popup and return to the previous popup (stackable close behavior) OR close all popups (nonstackable close behavior)
		void TryClosingTopPopup();
	}
}
