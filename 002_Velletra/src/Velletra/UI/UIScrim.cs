/*
 * Creates a Scrim overlay object, ties its active state to a read-only visibility setting and
 * forwards clicks on it to the callback given to Setup.
 */
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI
{
	public class UIScrim : MonoBehaviour
	{
		private IReadonlySetting<bool> scrimVis;
		private GameObject scrim;
		private System.Action onClick;
		private ScrimClickHelper clickHelper;

		public void Setup(IReadonlySetting<bool> scrimVisibility, System.Action scrimClicked)
		{
			scrimVis = scrimVisibility;
			this.onClick = scrimClicked;

			scrim = new GameObject("Scrim");
			RectTransform scrimrect = scrim.AddComponent<RectTransform>();
			scrimrect.StretchToParent(transform);

			clickHelper = scrim.AddComponent<ScrimClickHelper>();
			clickHelper.Setup(transform as RectTransform);
			clickHelper.ScrimClicked += ScrimClicked;

			MenuBindings.LayerHelper.SetLayerRecursively(gameObject.transform, Layers.UI);
			this.scrimVis.ChangedEvent += ScrimVisibilityOnChangedEvent;
			// Applies the current value at once so the scrim matches the setting before any change
			// event arrives.
			ScrimVisibilityOnChangedEvent(this.scrimVis.Value, false);
		}

		private void ScrimClicked()
		{
			this.onClick?.Invoke();
		}

		private void ScrimVisibilityOnChangedEvent(bool newValue, bool oldValue)
		{
			this.scrim.gameObject.SetActive(newValue);
		}

		private void OnDestroy()
		{
			// Both fields are set in Setup, which must run before this object is destroyed.
			this.clickHelper.ScrimClicked -= ScrimClicked;
			this.scrimVis.ChangedEvent -= ScrimVisibilityOnChangedEvent;
		}
	}
}
