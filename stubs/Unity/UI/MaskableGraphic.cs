// Stand-in for UGUI's UnityEngine.UI.MaskableGraphic (com.unity.ugui).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A graphic that masks above it can clip; RectMask2D culls it when it lies outside.</summary>
    public abstract class MaskableGraphic : Graphic
    {
        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_Maskable = true;
        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

        public bool maskable
        {
            get { return m_Maskable; }
            set
            {
                if (value == m_Maskable)
                    return;
                m_Maskable = value;
                if (!value)
                    SetCulled(false);
            }
        }

        public CullStateChangedEvent onCullStateChanged
        {
            get { return m_OnCullStateChanged; }
            set { m_OnCullStateChanged = value; }
        }

        /// <summary>Culls the graphic unless its rect overlaps the clip rect (given in canvas space).</summary>
        public virtual void Cull(Rect clipRect, bool validRect)
        {
            SetCulled(!validRect || !clipRect.Overlaps(RectInCanvasSpace()));
        }

        internal void SetCulled(bool cull)
        {
            if (canvasRenderer.cull == cull)
                return;
            canvasRenderer.cull = cull;
            m_OnCullStateChanged.Invoke(cull);
            if (!cull)
                SetVerticesDirty();
        }

        internal Rect RectInCanvasSpace()
        {
            var c = canvas;
            var corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            if (c != null)
            {
                for (int i = 0; i < 4; i++)
                    corners[i] = c.transform.InverseTransformPoint(corners[i]);
            }
            float xMin = Mathf.Min(corners[0].x, corners[2].x);
            float xMax = Mathf.Max(corners[0].x, corners[2].x);
            float yMin = Mathf.Min(corners[0].y, corners[2].y);
            float yMax = Mathf.Max(corners[0].y, corners[2].y);
            return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
        }

        protected override void OnDisable()
        {
            SetCulled(false);
            base.OnDisable();
        }
    }
}
