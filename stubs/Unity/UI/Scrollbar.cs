// Stand-in for UGUI's UnityEngine.UI.Scrollbar (com.unity.ugui).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A handle of relative size (0-1) at a position value (0-1) inside its container; dragging
    /// the handle or pressing beside it changes the value, and the handle's anchors follow it.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        [SerializeField] private RectTransform m_HandleRect;
        /// <summary>
        /// UGUI offers a public direction property that can flip the layout. Here the direction
        /// comes only from serialization.
        /// </summary>
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        private RectTransform m_ContainerRect;
        private Vector2 m_Offset = Vector2.zero;

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set
            {
                m_HandleRect = value;
                UpdateCachedReferences();
                UpdateVisuals();
            }
        }

        /// <summary>The position, 0 to 1.</summary>
        public float value
        {
            // In UGUI, a numberOfSteps above 1 rounds the returned value to discrete steps. This
            // stub has no steps and returns the stored value unchanged.
            get { return m_Value; }
            set { Set(value); }
        }

        public float size
        {
            get { return m_Size; }
            set
            {
                m_Size = Mathf.Clamp01(value);
                UpdateVisuals();
            }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>How far one navigation step moves the value.</summary>
        private const float stepSize = 0.1f;

        public virtual void Rebuild(CanvasUpdate executing)
        {
            // UGUI fires this Prelayout callback only inside the editor. This stub fires it in
            // every build.
            if (executing == CanvasUpdate.Prelayout)
                onValueChanged.Invoke(value);
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateCachedReferences();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private void UpdateCachedReferences()
        {
            m_ContainerRect = m_HandleRect != null ? m_HandleRect.parent as RectTransform : null;
        }

        private void Set(float input, bool sendCallback = true)
        {
            float currentValue = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (currentValue == value)
                return;
            UpdateVisuals();
            if (sendCallback)
                m_OnValueChanged.Invoke(value);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            if (!IsActive())
                return;
            UpdateVisuals();
        }

        private Axis axis
        {
            get { return (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? Axis.Horizontal : Axis.Vertical; }
        }

        private bool reverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        private void UpdateVisuals()
        {
            if (m_ContainerRect == null)
                return;
            Vector2 anchorMin = Vector2.zero;
            Vector2 anchorMax = Vector2.one;
            float movement = Mathf.Clamp01(value) * (1 - size);
            if (reverseValue)
            {
                anchorMin[(int)axis] = 1 - movement - size;
                anchorMax[(int)axis] = 1 - movement;
            }
            else
            {
                anchorMin[(int)axis] = movement;
                anchorMax[(int)axis] = movement + size;
            }
            m_HandleRect.anchorMin = anchorMin;
            m_HandleRect.anchorMax = anchorMax;
        }

        private void UpdateDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || m_ContainerRect == null)
                return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ContainerRect, eventData.position, eventData.pressEventCamera, out localCursor))
                return;
            Vector2 handleCenterRelativeToContainerCorner = localCursor - m_Offset - m_ContainerRect.rect.position;
            Vector2 handleCorner = handleCenterRelativeToContainerCorner - (m_HandleRect.rect.size - m_HandleRect.sizeDelta) * 0.5f;
            float parentSize = axis == 0 ? m_ContainerRect.rect.width : m_ContainerRect.rect.height;
            float remainingSize = parentSize * (1 - size);
            if (remainingSize <= 0)
                return;
            float pos = axis == 0 ? handleCorner.x : handleCorner.y;
            float val = Mathf.Clamp01(pos / remainingSize);
            Set(reverseValue ? 1f - val : val);
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData) || m_ContainerRect == null)
                return;
            m_Offset = Vector2.zero;
            Vector2 localMousePos;
            if (RectTransformUtility.RectangleContainsScreenPoint(m_HandleRect, eventData.pointerPressRaycast.screenPosition, eventData.enterEventCamera)
                && RectTransformUtility.ScreenPointToLocalPointInRectangle(m_HandleRect, eventData.pointerPressRaycast.screenPosition, eventData.pressEventCamera, out localMousePos))
                m_Offset = localMousePos - m_HandleRect.rect.center;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
                return;
            if (m_ContainerRect != null)
                UpdateDrag(eventData);
        }

        /// <summary>A press beside the handle moves the value one page (size) towards the press.</summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
                return;
            base.OnPointerDown(eventData);
            if (m_HandleRect == null || RectTransformUtility.RectangleContainsScreenPoint(m_HandleRect, eventData.position, eventData.enterEventCamera))
                return;
            Vector2 localMousePos;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(m_HandleRect, eventData.position, eventData.pressEventCamera, out localMousePos))
                return;
            float axisCoordinate = axis == 0 ? localMousePos.x : localMousePos.y;
            // A press beside the handle moves the value by one page, once. In UGUI, holding the
            // press keeps paging until the handle reaches the pointer.
            float change = axisCoordinate < 0 ? size : -size;
            value += reverseValue ? change : -change;
        }

        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                base.OnMove(eventData);
                return;
            }
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    if (axis == Axis.Horizontal && FindSelectableOnLeft() == null)
                        Set(reverseValue ? value + stepSize : value - stepSize);
                    else
                        base.OnMove(eventData);
                    break;
                case MoveDirection.Right:
                    if (axis == Axis.Horizontal && FindSelectableOnRight() == null)
                        Set(reverseValue ? value - stepSize : value + stepSize);
                    else
                        base.OnMove(eventData);
                    break;
                case MoveDirection.Up:
                    if (axis == Axis.Vertical && FindSelectableOnUp() == null)
                        Set(reverseValue ? value - stepSize : value + stepSize);
                    else
                        base.OnMove(eventData);
                    break;
                case MoveDirection.Down:
                    if (axis == Axis.Vertical && FindSelectableOnDown() == null)
                        Set(reverseValue ? value + stepSize : value - stepSize);
                    else
                        base.OnMove(eventData);
                    break;
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }
}
