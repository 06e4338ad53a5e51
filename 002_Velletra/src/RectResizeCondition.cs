/*
 * Fires UnityEvents when this RectTransform's width or height meets size thresholds, in edit mode
 * as well as play mode. On enable and on every size change, the horizontal list is checked against
 * the width and the vertical list against the height. Only the first condition that holds in each
 * list fires, so list order sets priority.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

[ExecuteAlways]
public class RectResizeCondition : MonoBehaviour
{
	[System.Serializable]
	public class ResizeCondition
	{
		public float size;
		public CompareFunction compare;
		public UnityEvent onComplete;

		/// <summary>
		/// Compares the measured value against size with the chosen function; Disabled and Never
		/// never match, and Always or any unlisted value always matches. For example, Less with
		/// size 400 matches a width of 399.5 but not 400.
		/// </summary>
		public bool Evaluate(float value)
		{
			switch (compare)
			{
				case CompareFunction.Disabled:
				case CompareFunction.Never:
					{
						return false;
					}
				case CompareFunction.Less:
					{
						return (value < size);
					}
				case CompareFunction.Equal:
					{
						// Exact float equality, so only an exactly equal size matches.
						return value == size;
					}
				case CompareFunction.LessEqual:
					{
						return value <= size;
					}
				case CompareFunction.Greater:
					{
						return value > size;
					}
				case CompareFunction.NotEqual:
					{
						return value != size;
					}
				case CompareFunction.GreaterEqual:
					{
						return value >= size;
					}
				case CompareFunction.Always:
				default:
					return true;
			}
		}
	}

	public List<ResizeCondition> horizontalCondiitons = new List<ResizeCondition>();
	public List<ResizeCondition> verticalCondiitons = new List<ResizeCondition>();

	[System.NonSerialized] RectTransform m_Rect;
	/// <summary>
	/// Fetched lazily and not serialized, so it is looked up again after a reload.
	/// </summary>
	RectTransform rectTransform =>
		m_Rect == null ? m_Rect = GetComponent<RectTransform>() : m_Rect;

	void OnEnable()
	{
		CalculateRect();
	}

	void OnRectTransformDimensionsChange()
	{
		// Size changes on a disabled component are skipped; OnEnable recalculates anyway.
		if (!isActiveAndEnabled) return;

		CalculateRect();
	}

	public void CalculateRect()
	{
		for (int i = 0; i < horizontalCondiitons.Count; i++)
		{
			if (horizontalCondiitons[i].Evaluate(rectTransform.rect.width))
			{
				horizontalCondiitons[i].onComplete.Invoke();
				break;
			}
		}

		for (int i = 0; i < verticalCondiitons.Count; i++)
		{
			if (verticalCondiitons[i].Evaluate(rectTransform.rect.height))
			{
				verticalCondiitons[i].onComplete.Invoke();
				break;
			}
		}
	}
}
