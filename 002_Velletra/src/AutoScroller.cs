/*
 * When the serialized toggle turns on, after its first value change, this waits for end of frame.
 * It then raises the parent ScrollRect's content by 0.1 units per loop pass while this element
 * overlaps the lower boundary and not yet the upper one. The boundaries come from the nearest
 * AutoScrollerBoundary above, and the overlap test compares the world-space corners of two
 * RectTransforms.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoScroller : MonoBehaviour
{
	[SerializeField] private Toggle toggle;

	private ScrollRect scrollRect;
	private RectTransform rt;
	private RectTransform lowerBoundary;
	private RectTransform upperBoundary;
	private bool initialized;

	private void Awake()
	{
		rt = transform as RectTransform;
		scrollRect = GetComponentInParent<ScrollRect>();
		toggle.onValueChanged.AddListener(TryScroll);

		var boundary = GetComponentInParent<AutoScrollerBoundary>();

		// Without a boundary component both boundary fields stay null.
		if (boundary == null) 
			return;

		lowerBoundary = boundary.Lower;
		upperBoundary = boundary.Upper;
	}

	public void TryScroll(bool value)
	{
		// The first call only sets initialized, so the toggle's first value change never scrolls;
		// each later true value starts a scroll.
		if (!initialized) {
			initialized = !initialized;
			return; 
		}

		if (value) {
			StartCoroutine(ScrollRoutine());
		}
	}

	private IEnumerator ScrollRoutine()
	{
		yield return new WaitForEndOfFrame();

		while (!IsIntersecting(upperBoundary) && IsIntersecting(lowerBoundary))
		{
			scrollRect.content.anchoredPosition = new Vector2(scrollRect.content.anchoredPosition.x, scrollRect.content.anchoredPosition.y + .1f);
		};
	}

	private bool IsIntersecting(RectTransform rt)
	{
		Vector3[] targetCorners = new Vector3[4];
		Vector3[] thisCorners = new Vector3[4];

		rt.GetWorldCorners(thisCorners);
		this.rt.GetWorldCorners(targetCorners);

		var targetTopLeft = targetCorners[1];
		var targetBottomRight = targetCorners[3];

		var thisTopLeft = thisCorners[1];
		var thisBottomRight = thisCorners[3];

		if (targetTopLeft.x > thisBottomRight.x || thisTopLeft.x > targetBottomRight.x)
			return false;

		if (targetBottomRight.y > thisTopLeft.y || thisBottomRight.y > targetTopLeft.y)
			return false;

		return true;
	}
}
