// Stand-in for UGUI's UnityEngine.UI.RectMask2D (com.unity.ugui).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Clips its children to its rect: raycasts outside the rect are rejected, and on each canvas
    /// update the maskable graphics below that lie wholly outside it are culled.
    /// </summary>
    [ExecuteAlways]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, ICanvasRaycastFilter
    {
        private static readonly List<RectMask2D> s_Enabled = new List<RectMask2D>();

        [SerializeField] private Vector4 m_Padding = new Vector4();

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Rect canvasRect
        {
            get
            {
                var canvas = GetComponentInParent<Canvas>();
                var corners = new Vector3[4];
                rectTransform.GetWorldCorners(corners);
                if (canvas != null)
                {
                    for (int i = 0; i < 4; i++)
                        corners[i] = canvas.transform.InverseTransformPoint(corners[i]);
                }
                return Rect.MinMaxRect(
                    Mathf.Min(corners[0].x, corners[2].x) + m_Padding.x,
                    Mathf.Min(corners[0].y, corners[2].y) + m_Padding.y,
                    Mathf.Max(corners[0].x, corners[2].x) - m_Padding.z,
                    Mathf.Max(corners[0].y, corners[2].y) - m_Padding.w);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Enabled.Contains(this))
                s_Enabled.Add(this);
            Canvas.willRenderCanvases -= PerformAllClipping;
            Canvas.willRenderCanvases += PerformAllClipping;
        }

        protected override void OnDisable()
        {
            s_Enabled.Remove(this);
            foreach (var graphic in GetComponentsInChildren<MaskableGraphic>())
                graphic.SetCulled(false);
            base.OnDisable();
        }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return true;
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }

        private static void PerformAllClipping()
        {
            s_Enabled.RemoveAll(m => m == null);
            foreach (var mask in s_Enabled.ToArray())
                mask.PerformClipping();
        }

        /// <summary>Culls the maskable graphics below that the clip rect (of this and outer masks, up to a canvas that overrides sorting) misses.</summary>
        public virtual void PerformClipping()
        {
            foreach (var graphic in GetComponentsInChildren<MaskableGraphic>())
            {
                if (graphic.gameObject == gameObject || !graphic.maskable)
                    continue;
                bool visible = true;
                for (var t = graphic.transform.parent; t != null; t = t.parent)
                {
                    var mask = t.GetComponent<RectMask2D>();
                    if (mask != null && mask.isActiveAndEnabled && !mask.canvasRect.Overlaps(graphic.RectInCanvasSpace()))
                    {
                        visible = false;
                        break;
                    }
                    // Masks above a canvas that overrides sorting (a dropdown's list) do not clip it.
                    var nested = t.GetComponent<Canvas>();
                    if (nested != null && nested.overrideSorting)
                        break;
                }
                graphic.SetCulled(!visible);
            }
        }
    }
}
