// Stand-in for UGUI's UnityEngine.UI.Mask (com.unity.ugui).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Masks children to the shape of its graphic: raycasts outside its rect are rejected.</summary>
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        [SerializeField] private bool m_ShowMaskGraphic = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public bool showMaskGraphic
        {
            get { return m_ShowMaskGraphic; }
            set { m_ShowMaskGraphic = value; }
        }

        public Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public virtual bool MaskEnabled()
        {
            return IsActive() && graphic != null;
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }
}
