/*
 * Holds the upper and lower RectTransforms that AutoScroller reads as scroll limits.
 */
using UnityEngine;

public class AutoScrollerBoundary : MonoBehaviour
{
	public RectTransform Upper;
	public RectTransform Lower;
}
