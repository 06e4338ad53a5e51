/*
 * Stores a horizontal and a vertical alignment plus two stretch flags, and turns them into a
 * RectTransform's anchors and pivot.
 */
using UnityEngine;

namespace Velletra.UI
{
	public class DropdownAlignmentData
	{
		public enum HorizontalAlignment
		{
			Left,
			Center,
			Right
		}
		public enum VerticalAlignment
		{
			Bottom,
			Center,
			Top
		}

		private readonly HorizontalAlignment alignHorizontal;
		private readonly VerticalAlignment alignVertical;
		private readonly bool stretchVert, stretchHoriz;

		public DropdownAlignmentData(HorizontalAlignment h, VerticalAlignment v, bool forceStretchHoriz, bool forceStretchVert)
		{
			alignHorizontal = h;
			alignVertical = v;
			stretchVert = forceStretchVert;
			stretchHoriz = forceStretchHoriz;
		}

		public void SetAnchorAndPivot(RectTransform rectTrans)
		{
			// Center on either axis keeps 0.5; for example, Left and Top give anchors and pivot
			// (0, 1), and Right and Bottom give (1, 0).
			Vector2 anchorMin = new Vector2(0.5f, 0.5f);

			switch (alignVertical)
			{
				case VerticalAlignment.Top:
					{
						anchorMin.y = 1;
						break;
					}
				case VerticalAlignment.Bottom:
					{
						anchorMin.y = 0;
						break;
					}
				case VerticalAlignment.Center:
					{
						break;
					}
			}

			switch (alignHorizontal)
			{
				case HorizontalAlignment.Left:
					{
						anchorMin.x = 0;
						break;
					}
				case HorizontalAlignment.Right:
					{
						anchorMin.x = 1;
						break;
					}
				case HorizontalAlignment.Center:
					{
						break;
					}
			}

			Vector2 anchorMax = anchorMin;
			// Pivot is taken before stretching, so a stretched axis keeps the aligned pivot while
			// its anchors span 0 to 1.
			Vector2 pivot = anchorMin;

			if (stretchHoriz)
			{
				// Zeroing sizeDelta makes the stretched axis exactly match the parent's size.
				rectTrans.sizeDelta = new Vector2(0, rectTrans.sizeDelta.y);
				anchorMin.x = 0;
				anchorMax.x = 1;
			}

			if (stretchVert)
			{
				rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, 0);
				anchorMin.y = 0;
				anchorMax.y = 1;
			}

			rectTrans.anchorMax = anchorMax;
			rectTrans.anchorMin = anchorMin;
			rectTrans.pivot = pivot;
		}

	}
}
