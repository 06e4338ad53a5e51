// Stand-in for Unity's UnityEngine.Canvas (UIModule). Nothing is drawn: the canvas keeps its
// settings, drives a root screen-space rect, and on each rebuild numbers its graphics in draw order.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        private static readonly List<Canvas> s_Canvases = new List<Canvas>();

        /// <summary>Raised before the per-frame layout and graphic update.</summary>
        public static event WillRenderCanvases preWillRenderCanvases;

        /// <summary>Raised for the per-frame layout and graphic update (CanvasUpdateRegistry listens).</summary>
        public static event WillRenderCanvases willRenderCanvases;

        /// <summary>The canvas update runs where Unity renders: after LateUpdate, each frame.</summary>
        static Canvas()
        {
            UnityHost.Player.Rendering += SendWillRenderCanvases;
        }

        private float m_ScaleFactor = 1f;
        [NonSerialized] private readonly Dictionary<UI.Graphic, int> m_Depths = new Dictionary<UI.Graphic, int>();

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public Camera worldCamera { get; set; }

        public float planeDistance { get; set; } = 100f;

        public bool overrideSorting { get; set; }

        private int m_SortingOrder;

        /// <summary>A nested canvas that does not override sorting draws in its parent's order and reports it.</summary>
        public int sortingOrder
        {
            get
            {
                var parent = overrideSorting ? null : FindParentCanvas(this);
                return parent != null ? parent.sortingOrder : m_SortingOrder;
            }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID { get; set; }

        public float referencePixelsPerUnit { get; set; } = 100f;

        /// <summary>The root canvas's scale; set by CanvasScaler. Nested canvases report their root's.</summary>
        public float scaleFactor
        {
            get
            {
                var root = rootCanvas;
                return root == this || root == null ? m_ScaleFactor : root.scaleFactor;
            }
            set { m_ScaleFactor = value > 0f ? value : 1f; }
        }

        /// <summary>True when no enabled canvas sits above this one.</summary>
        public bool isRootCanvas
        {
            get { return FindParentCanvas(this) == null; }
        }

        /// <summary>The top-most enabled canvas above (or this one).</summary>
        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var parent = FindParentCanvas(this); parent != null; parent = FindParentCanvas(parent))
                    root = parent;
                return root;
            }
        }

        /// <summary>Runs the layout and graphic update now instead of at the end of the frame.</summary>
        public static void ForceUpdateCanvases()
        {
            SendWillRenderCanvases();
        }

        /// <summary>
        /// The per-frame canvas update: root rects, then layout and graphics (willRenderCanvases),
        /// then each canvas numbers the graphics it draws.
        /// </summary>
        internal static void SendWillRenderCanvases()
        {
            foreach (var canvas in s_Canvases.ToArray())
            {
                if (canvas != null)
                    canvas.UpdateRootRect();
            }
            preWillRenderCanvases?.Invoke();
            willRenderCanvases?.Invoke();
            foreach (var canvas in s_Canvases.ToArray())
            {
                if (canvas != null)
                    canvas.RebuildDepths();
            }
        }

        private void OnEnable()
        {
            if (!s_Canvases.Contains(this))
                s_Canvases.Add(this);
        }

        private void OnDisable()
        {
            s_Canvases.Remove(this);
            m_Depths.Clear();
        }

        internal static Canvas FindParentCanvas(Component start)
        {
            for (var t = start.transform.parent; t != null; t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.isActiveAndEnabled)
                    return canvas;
            }
            return null;
        }

        /// <summary>
        /// A root screen-space canvas covers the screen: its rect is the screen size divided by the
        /// scale factor, centred on the screen (overlay) or on the camera plane (camera mode).
        /// </summary>
        internal void UpdateRootRect()
        {
            if (renderMode == RenderMode.WorldSpace || !isRootCanvas)
                return;
            var rt = transform as RectTransform;
            if (rt == null)
                return;
            float scale = m_ScaleFactor;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);

            var cam = worldCamera;
            if (renderMode == RenderMode.ScreenSpaceOverlay || cam == null)
            {
                rt.localScale = new Vector3(scale, scale, scale);
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(rt.pivot.x * Screen.width, rt.pivot.y * Screen.height, 0f);
                return;
            }

            // Camera mode: the screen's height maps onto the view's height at planeDistance.
            float worldHeight = cam.orthographic
                ? cam.orthographicSize * 2f
                : 2f * planeDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float worldScale = worldHeight / Mathf.Max(1f, Screen.height);
            var camTransform = cam.transform;
            rt.rotation = camTransform.rotation;
            rt.localScale = new Vector3(worldScale * scale, worldScale * scale, worldScale * scale);
            var centre = camTransform.position + camTransform.forward * planeDistance;
            var offset = new Vector3((rt.pivot.x - 0.5f) * Screen.width * worldScale, (rt.pivot.y - 0.5f) * Screen.height * worldScale, 0f);
            rt.position = centre + camTransform.rotation * offset;
        }

        /// <summary>
        /// The draw-order index of a graphic on this canvas from the last canvas update, or -1 if
        /// the canvas did not draw it then (or it has been disabled or moved off since).
        /// </summary>
        internal int GetDepth(UI.Graphic graphic)
        {
            int depth;
            if (!m_Depths.TryGetValue(graphic, out depth) || !graphic.isActiveAndEnabled || graphic.canvasRenderer.cull || graphic.canvas != this)
                return -1;
            return depth;
        }

        /// <summary>Numbers the drawn graphics in hierarchy order; nested canvases number their own.</summary>
        private void RebuildDepths()
        {
            m_Depths.Clear();
            if (!isActiveAndEnabled)
                return;
            int next = 0;
            NumberGraphics(transform, ref next);
        }

        private void NumberGraphics(Transform t, ref int next)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            if (t != transform)
            {
                var nested = t.GetComponent<Canvas>();
                if (nested != null && nested.isActiveAndEnabled)
                    return;
            }
            foreach (var graphic in t.GetComponents<UI.Graphic>())
            {
                if (graphic.isActiveAndEnabled && !graphic.canvasRenderer.cull)
                    m_Depths[graphic] = next++;
            }
            for (int i = 0; i < t.childCount; i++)
                NumberGraphics(t.GetChild(i), ref next);
        }
    }
}
