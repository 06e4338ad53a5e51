using UnityEngine;

namespace Velletra.UI.Content {
	/// <summary>
	/// Any objects that have functions to handle the positioning of alerts will inherit from this interface and can then be used within components that need to create alerts.
	/// </summary>
	public interface IAlertPlacer {

		/// <summary>
		/// Takes no alert object, unlike the dialog and popup placers.
		/// </summary>
		void CreateAlert();
		void CloseAllAlerts();
	}
}
