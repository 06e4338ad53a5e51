/*
 * Computes the area left free inside this RectTransform by its top, bottom, left and right frame
 * pieces, as a normalized rect, and publishes it through onRectChanged. It recalculates on enable,
 * on resize, and whenever a piece is replaced through its property.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteAlways]
public class UIFrameHandler : MonoBehaviour
{
	[Serializable]
	public class UnityRectEvent : UnityEvent<Rect> { }

	[SerializeField] RectTransform _top;
	[SerializeField] RectTransform _bottom;
	[SerializeField] RectTransform _left;
	[SerializeField] RectTransform _right;

	public UnityRectEvent onRectChanged;

	/// <summary>
	/// Filled lazily by rectTransform below and not serialized.
	/// </summary>
	[System.NonSerialized] RectTransform m_Rect;

	#region Unity API
	public RectTransform top
	{
		get => _top;
		set
		{
			if (_top == value) return;
			_top = value;
			CalculateRect();
		}
	}
	public RectTransform bottom
	{
		get => _bottom;
		set
		{
			if (_bottom == value) return;
			_bottom = value;
			CalculateRect();
		}
	}
	public RectTransform left
	{
		get => _left;
		set
		{
			if (_left == value) return;
			_left = value;
			CalculateRect();
		}
	}
	public RectTransform right
	{
		get => _right;
		set
		{
			if (_right == value) return;
			_right = value;
			CalculateRect();
		}
	}
	#endregion

	RectTransform rectTransform =>
		m_Rect == null ? m_Rect = GetComponent<RectTransform>() : m_Rect;

	void OnEnable()
	{
		CalculateRect();
	}

	void OnRectTransformDimensionsChange()
	{
		if (!isActiveAndEnabled) return;

		CalculateRect();
	}

	/// <summary>
	/// Each active piece subtracts its share of this rect's size, and the bottom and left pieces
	/// also shift the origin. For example, with a height of 1000, a top of 100 and a bottom of 50
	/// give posY 0.05 and height 0.85. Unset pieces, or pieces with activeSelf false, are ignored.
	/// </summary>
	public void CalculateRect()
	{
		float height = 1;
		float width = 1;

		float posY = 0;
		float posX = 0;

		if (_top && _top.gameObject.activeSelf)
		{
			height -= _top.sizeDelta.y / rectTransform.sizeDelta.y;
		}

		if (_bottom && _bottom.gameObject.activeSelf)
		{
			var t = _bottom.sizeDelta.y / rectTransform.sizeDelta.y;
			height -= t;
			posY += t;
		}

		if (_right && _right.gameObject.activeSelf)
		{
			width -= _right.sizeDelta.x / rectTransform.sizeDelta.x;
		}

		if (_left && _left.gameObject.activeSelf)
		{
			var t = _left.sizeDelta.x / rectTransform.sizeDelta.x;
			width -= t;
			posX += t;
		}

		onRectChanged.Invoke(new Rect(posX, posY, width, height));
	}


}
