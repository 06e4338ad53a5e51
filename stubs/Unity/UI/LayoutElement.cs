// Stand-in for UGUI's UnityEngine.UI.LayoutElement (com.unity.ugui).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Overrides the layout sizes of its object (priority 1; -1 means "not set"), or takes the
    /// object out of its parent's layout with ignoreLayout.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] private bool m_IgnoreLayout = false;
        [SerializeField] private float m_MinWidth = -1;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private float m_FlexibleWidth = -1;
        [SerializeField] private float m_FlexibleHeight = -1;
        [SerializeField] private int m_LayoutPriority = 1;

        public virtual bool ignoreLayout
        {
            get { return m_IgnoreLayout; }
            set { Set(ref m_IgnoreLayout, value); }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual float minWidth
        {
            get { return m_MinWidth; }
            set { Set(ref m_MinWidth, value); }
        }

        public virtual float minHeight
        {
            get { return m_MinHeight; }
            set { Set(ref m_MinHeight, value); }
        }

        public virtual float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { Set(ref m_PreferredWidth, value); }
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { Set(ref m_PreferredHeight, value); }
        }

        public virtual float flexibleWidth
        {
            get { return m_FlexibleWidth; }
            set { Set(ref m_FlexibleWidth, value); }
        }

        public virtual float flexibleHeight
        {
            get { return m_FlexibleHeight; }
            set { Set(ref m_FlexibleHeight, value); }
        }

        public virtual int layoutPriority
        {
            get { return m_LayoutPriority; }
            set { Set(ref m_LayoutPriority, value); }
        }

        private void Set<T>(ref T field, T value)
        {
            if (Equals(field, value))
                return;
            field = value;
            SetDirty();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnTransformParentChanged()
        {
            SetDirty();
        }

        protected override void OnDisable()
        {
            SetDirty();
            base.OnDisable();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetDirty();
        }

        protected override void OnBeforeTransformParentChanged()
        {
            SetDirty();
        }

        protected void SetDirty()
        {
            if (!IsActive())
                return;
            LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
        }
    }
}
