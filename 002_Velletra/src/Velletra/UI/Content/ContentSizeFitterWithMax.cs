using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Resizes a RectTransform to fit the size of its content.
    /// </summary>
    /// <remarks>
    /// The ContentSizeFitter can be used on GameObjects that also have a LayoutGroup attached. However, using a ContentSizeFitter on a GameObject with a GridLayoutGroup is not supported. And using a ContentSizeFitter on both a parent and child where both objects have a LayoutGroup attached is also not supported.
    /// </remarks>
    public class ContentSizeFitterWithMax : ContentSizeFitter
    {
        /// <summary>
        /// A value of zero or below disables the width cap; the default of -1 leaves the base
        /// fitter's behaviour unchanged.
        /// </summary>
        [SerializeField] float m_MaxWidth = -1;
        /// <summary>
        /// A value of zero or below disables the height cap.
        /// </summary>
        [SerializeField] float m_MaxHeight = -1;

        RectTransform m_Rect;
        RectTransform rectTransform
        {
            get
            {
                if (m_Rect == null)
                {
                    m_Rect = GetComponent<RectTransform>();
                }
                return m_Rect;
            }
        }

        public float maxWidth
        {
            get { return m_MaxWidth; }
            set { m_MaxWidth = value; }
        }

        public float maxHeight
        {
            get { return m_MaxHeight; }
            set { m_MaxHeight = value; }
        }

        /// <summary>
        /// Runs the base fit first, then shrinks the width to the cap when the content is wider.
        /// With a 300 preferred width and a maxWidth of 200, the width ends at 200; with 150
        /// preferred it stays 150.
        /// </summary>
        public override void SetLayoutHorizontal()
        {
            base.SetLayoutHorizontal();
            if (maxWidth > 0)
            {
                if (horizontalFit == FitMode.MinSize)
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(LayoutUtility.GetMinSize(m_Rect, RectTransform.Axis.Horizontal), maxWidth));
                else if(horizontalFit == FitMode.PreferredSize)
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(LayoutUtility.GetPreferredSize(m_Rect, RectTransform.Axis.Horizontal), maxWidth));
            }
        }

        /// <summary>
        /// Same clamping as the horizontal pass, for height.
        /// </summary>
        public override void SetLayoutVertical()
        {
            base.SetLayoutVertical();
            if (maxHeight > 0)
            {
                if (verticalFit == FitMode.MinSize)
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Min(LayoutUtility.GetMinSize(m_Rect, RectTransform.Axis.Vertical), maxHeight));
                else if (verticalFit == FitMode.PreferredSize)
                    rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Min(LayoutUtility.GetPreferredSize(m_Rect, RectTransform.Axis.Vertical), maxHeight));
            }
        }
    }

}
