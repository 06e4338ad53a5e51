// Stand-in for UGUI's UnityEngine.UI.MaskableGraphic (com.unity.ugui).
namespace UnityEngine.UI
{
    /// <summary>A graphic that masks above it can clip; RectMask2D culls it when it lies outside.</summary>
    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set
            {
                // Unity's setter marks the material dirty so the stencil is rebuilt; this stub
                // only un-culls the graphic when masking is turned off.
                if (value == m_Maskable)
                    return;
                m_Maskable = value;
                if (!value)
                    SetCulled(false);
            }
        }

        internal void SetCulled(bool cull)
        {
            if (canvasRenderer.cull == cull)
                return;
            canvasRenderer.cull = cull;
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
