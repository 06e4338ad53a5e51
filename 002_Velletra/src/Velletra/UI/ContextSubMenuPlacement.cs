/*
 * On screen devices, hides a submenu and waits one frame for layout before choosing a side for it.
 * It goes left of its parent menus if their stacked widths would pass the context-menu canvas's
 * right edge, and bottom-aligned if its height would drop below zero. The choice is written into
 * the submenu's AlignmentData setting, whose change handler applies anchors and pivot, and then
 * the menu is shown.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using static Velletra.UI.Content.ScreenUi_ContextMenus;
using UnityEngine;

namespace Velletra.UI
{
	/// <summary>
	/// Automatically positions a submenu based on its distance from the edges of the screen
	/// </summary>
	[RequireComponent(typeof(TrackedDropdownSubMenu))]
	public class ContextSubMenuPlacement : MonoBehaviour
	{
		private TrackedDropdownSubMenu trackedMenu;

		private RectTransform canvasRect;

		private CanvasGroup cg;

		private const int HorizontalPadding = 0;

		private List<TrackedMenu> parentMenus;

		private void Start()
		{
			if (!DeviceInfo.Info.HasScreen)
				return;

			trackedMenu = GetComponent<TrackedDropdownSubMenu>();
			// Alpha stays 0 until PositionSubMenus runs, so the submenu is not drawn at its
			// unplaced position.
			cg = trackedMenu.gameObject.AddComponent<CanvasGroup>();
			cg.alpha = 0;
			Canvas contextMenuCanvas = ContextMenus.Canvas;
			canvasRect = contextMenuCanvas.transform as RectTransform;

			parentMenus = gameObject.GetComponentsInAllParents<TrackedMenu>();
			// The lookup can return this object's own menu, which is removed so only ancestor
			// widths are summed.
			parentMenus.Remove(trackedMenu);

			Singletons.Scheduler().ExecInMainThreadAfterFrames(1, PositionSubMenus, "Start");
		}

		private void PositionSubMenus()
		{
			if (trackedMenu?.ParentMenu == null)
				return;

			Vector2 submenuSize = trackedMenu.RectTransform.rect.size;
			var totalParentWidth = parentMenus.Sum(menu => menu.RectTransform.rect.width);

			var parentAnchoredPos = trackedMenu.ParentMenu.RectTransform.anchoredPosition;

			// Example: parent x 100, parent widths 200, submenu width 150 and canvas width 400
			// give 455 > 400, so the submenu goes left at x -150; the 5 is extra margin.
			bool rightExceedsWidth = parentAnchoredPos.x + (totalParentWidth + submenuSize.x + 5) > canvasRect.rect.width;
			bool bottomExceedsHeight = parentAnchoredPos.y + submenuSize.y < 0;

			DropdownAlignmentData alignmentData = new DropdownAlignmentData(
				rightExceedsWidth
					? DropdownAlignmentData.HorizontalAlignment.Left
					: DropdownAlignmentData.HorizontalAlignment.Right,
				bottomExceedsHeight
					? DropdownAlignmentData.VerticalAlignment.Bottom
					: DropdownAlignmentData.VerticalAlignment.Top, false, false);

			trackedMenu.AlignmentData.Value = alignmentData;
			trackedMenu.RectTransform.anchoredPosition = new Vector2(
				rightExceedsWidth ? -submenuSize.x - HorizontalPadding : submenuSize.x + HorizontalPadding, 0);

			cg.alpha = 1;
		}
	}
}
