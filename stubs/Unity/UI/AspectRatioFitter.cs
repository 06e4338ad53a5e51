// Stand-in for UGUI's UnityEngine.UI.AspectRatioFitter (com.unity.ugui).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Resizes its rect to keep width / height equal to aspectRatio, as the mode says.</summary>
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class AspectRatioFitter : UIBehaviour, ILayoutSelfController
    {
        public enum AspectMode
        {
            None,
            WidthControlsHeight,
            HeightControlsWidth,
            FitInParent,
            EnvelopeParent
        }

        [SerializeField] private AspectMode m_AspectMode = AspectMode.None;
        [SerializeField] private float m_AspectRatio = 1;

        public float aspectRatio
        {
            get { return m_AspectRatio; }
            set
            {
                m_AspectRatio = Mathf.Clamp(value, 0.001f, 1000f);
                UpdateRect();
            }
        }

        private RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateRect();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            UpdateRect();
        }

        private void UpdateRect()
        {
            if (!IsActive())
                return;
            // UGUI also registers the size, position and anchors it sets here with a
            // DrivenRectTransformTracker, so they are driven and locked in the Inspector. This
            // stub only writes them.
            var rt = rectTransform;
            switch (m_AspectMode)
            {
                case AspectMode.HeightControlsWidth:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.rect.height * m_AspectRatio);
                    break;
                case AspectMode.WidthControlsHeight:
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.rect.width / m_AspectRatio);
                    break;
                case AspectMode.FitInParent:
                case AspectMode.EnvelopeParent:
                    var parent = rt.parent as RectTransform;
                    if (parent == null)
                        break;
                    var parentSize = parent.rect.size;
                    var size = parentSize;
                    bool fitWidth = parentSize.y * m_AspectRatio < parentSize.x;
                    if (fitWidth == (m_AspectMode == AspectMode.FitInParent))
                        size.x = parentSize.y * m_AspectRatio;
                    else
                        size.y = parentSize.x / m_AspectRatio;
                    rt.anchorMin = Vector2.zero;
                    rt.anchorMax = Vector2.one;
                    rt.anchoredPosition = Vector2.zero;
                    rt.sizeDelta = size - parentSize;
                    break;
            }
        }

        public virtual void SetLayoutHorizontal()
        {
        }

        public virtual void SetLayoutVertical()
        {
        }
    }
}
