using static Velletra.UI.Content.ScreenUi_ContextMenus;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI
{
	/// <summary>
	/// Top-level menu that opens at a given screen point.
	/// </summary>
	public class TrackedDropdownRoot : TrackedMenu
	{
		///<summary>
        /// Positions the root submenu at the set position and then adjusts if necessary to stay within screen edges
        ///</summary>
		public void PlaceAtPosition(Vector3 target)
		{
			RectTransform container = transform.parent.GetComponent<RectTransform>();
			//we need to wait to ensure that the rect sizing is up-to-date
			Singletons.Scheduler().ExecInMainThread(() => {
				// The menu may be destroyed before the deferred call runs.
				if (HelperFunctions.NullOrDestroyed(this))
					return;

				DropdownAlignmentData data = new DropdownAlignmentData(DropdownAlignmentData.HorizontalAlignment.Left, DropdownAlignmentData.VerticalAlignment.Top, false, false);
				data.SetAnchorAndPivot(RectTransform);
				RectTransform.transform.position = new Vector2(target.x, target.y);

				Vector2 anchoredPos = RectTransform.anchoredPosition;
				Rect rect = RectTransform.rect;
				// Overflow past the right and bottom container edges. With the top-left pivot, y
				// runs negative downward. Example: x 1200, width 200, container 1280 gives a shift
				// of 120 to the left.
				float xRenderDistance = (anchoredPos.x + rect.width) - container.rect.width;
				float yRenderDistance = (-anchoredPos.y + rect.height) - container.rect.height;
				RectTransform.anchoredPosition = new Vector2(anchoredPos.x - System.Math.Max(0, xRenderDistance), anchoredPos.y + System.Math.Max(0, yRenderDistance));
			}, "PlaceAtPosition");
			// IsOpen is set at once, before the deferred placement runs.
			IsOpen.Value = true;
		}
	}
}
