/*
 * Reports the preferred height and width of a tracked RectTransform to the layout system, each
 * capped at its own maximum, and recomputes them when the layout pass asks for layout input.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Velletra.Base.Settings;

/// <summary>
/// This can be placed on an input field to scale the elements height with it's inner text content.
/// </summary>
public class VelletraTextFieldScaler : LayoutElement, ILayoutElement {

	[SerializeField] private RectTransform _contentToGrowWith;
	[SerializeField] private bool          _usePreferredHeight;
	/// <summary>
	/// Acts as a cap: with the default 0 and height enabled, the preferred height comes out as 0.
	/// </summary>
	[SerializeField] private float         _preferredHeightMax;
	[SerializeField] private bool          _usePreferredWidth;
	[SerializeField] private float         _preferredWidthMax;

	private float _preferredHeight;
	private float _preferredWidth;

	public override float preferredHeight
	{
		get { return _preferredHeight; }
	}

	public override float preferredWidth
	{
		get { return _preferredWidth; }
	}

	public override void CalculateLayoutInputVertical()
	{
		// Without a target the previous value is kept, which is 0 before any calculation.
		if (_contentToGrowWith == null)
			return;

		if (_usePreferredHeight)
		{
			var prefHeight = LayoutUtility.GetPreferredHeight(_contentToGrowWith);
			// Takes the smaller value: content 120 with a max of 200 gives 120, and content 300
			// gives 200.
			_preferredHeight = _preferredHeightMax > prefHeight ? prefHeight : _preferredHeightMax;
		}
		else
		{
			// A value of -1 tells the layout system this element sets no preferred height.
			_preferredHeight = -1;	
		}
	}

	public override void CalculateLayoutInputHorizontal()
	{
		if (_contentToGrowWith == null)
			return;

		if (_usePreferredWidth)
		{
			var prefWidth = LayoutUtility.GetPreferredWidth(_contentToGrowWith);
			_preferredWidth = _preferredWidthMax > prefWidth ? prefWidth : _preferredWidthMax;
		}
		else
		{
			// Same as the height case: -1 leaves the preferred width unset.
			_preferredWidth = -1;
		}
	}
}
