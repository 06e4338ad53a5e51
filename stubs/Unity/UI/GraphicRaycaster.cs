// Stand-in for UGUI's UnityEngine.UI.GraphicRaycaster (com.unity.ugui).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Raycasts against the graphics of its canvas: a graphic is hit when the screen point falls
    /// inside its rect (tested on the rect's plane, through the event camera for camera and world
    /// canvases), it is drawn, takes raycasts and no mask or group above rejects the point.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects
        {
            None = 0,
            TwoD = 1,
            ThreeD = 2,
            All = 3
        }

        [SerializeField] private bool m_IgnoreReversedGraphics = true;
        [SerializeField] private BlockingObjects m_BlockingObjects = BlockingObjects.None;
        [SerializeField] protected LayerMask m_BlockingMask = -1;

        private Canvas m_Canvas;
        private readonly List<Graphic> m_RaycastResults = new List<Graphic>();

        public bool ignoreReversedGraphics
        {
            get { return m_IgnoreReversedGraphics; }
            set { m_IgnoreReversedGraphics = value; }
        }

        private Canvas canvas
        {
            get
            {
                if (m_Canvas == null)
                    m_Canvas = GetComponent<Canvas>();
                return m_Canvas;
            }
        }

        /// <summary>
        /// UGUI also overrides renderOrderPriority with the root canvas's render order for overlay
        /// canvases, while this stub keeps the base value.
        /// </summary>
        public override int sortOrderPriority
        {
            get { return canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority; }
        }

        public override Camera eventCamera
        {
            get
            {
                var c = canvas;
                if (c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null))
                    return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (canvas == null)
                return;
            var canvasGraphics = GraphicRegistry.GetRaycastableGraphicsForCanvas(canvas);
            if (canvasGraphics.Count == 0)
                return;

            canvas.rootCanvas.UpdateRootRect();
            var currentEventCamera = eventCamera;
            Vector2 eventPosition = eventData.position;

            // The screen size stands for the display here, and displayIndex below is always 0,
            // whereas UGUI finds the display the pointer is on and tests against that display's
            // size and the canvas's target display.
            Vector2 viewport = currentEventCamera == null
                ? new Vector2(eventPosition.x / Screen.width, eventPosition.y / Screen.height)
                : (Vector2)currentEventCamera.ScreenToViewportPoint(eventPosition);
            if (viewport.x < 0f || viewport.x > 1f || viewport.y < 0f || viewport.y > 1f)
                return;

            float hitDistance = float.MaxValue;
            var ray = new Ray();
            if (currentEventCamera != null)
            {
                ray = currentEventCamera.ScreenPointToRay(eventPosition);
                hitDistance = BlockingDistance(ray, currentEventCamera);
            }

            m_RaycastResults.Clear();
            RaycastGraphics(currentEventCamera, eventPosition, canvasGraphics, m_RaycastResults);

            foreach (var graphic in m_RaycastResults)
            {
                var go = graphic.gameObject;
                var trans = go.transform;
                var transForward = trans.forward;
                bool appendGraphic = true;
                if (ignoreReversedGraphics)
                {
                    if (currentEventCamera == null)
                    {
                        appendGraphic = Vector3.Dot(Vector3.forward, transForward) > 0;
                    }
                    else
                    {
                        var camTransform = currentEventCamera.transform;
                        var cameraForward = camTransform.forward * currentEventCamera.nearClipPlane;
                        appendGraphic = Vector3.Dot(trans.position - camTransform.position - cameraForward, transForward) >= 0;
                    }
                }
                if (!appendGraphic)
                    continue;

                float distance = 0;
                if (currentEventCamera != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
                {
                    distance = Vector3.Dot(transForward, trans.position - ray.origin) / Vector3.Dot(transForward, ray.direction);
                    if (distance < 0)
                        continue;
                }
                if (distance >= hitDistance)
                    continue;

                resultAppendList.Add(new RaycastResult
                {
                    gameObject = go,
                    module = this,
                    distance = distance,
                    screenPosition = eventPosition,
                    displayIndex = 0,
                    index = resultAppendList.Count,
                    depth = graphic.depth,
                    sortingLayer = canvas.sortingLayerID,
                    sortingOrder = canvas.sortingOrder,
                    worldPosition = currentEventCamera == null
                        ? new Vector3(eventPosition.x, eventPosition.y, trans.position.z)
                        : ray.origin + ray.direction * distance,
                    worldNormal = -transForward
                });
            }
        }

        /// <summary>How far the ray reaches before a blocking 3D collider (no limit when 3D blocking is off).</summary>
        private float BlockingDistance(Ray ray, Camera currentEventCamera)
        {
            // Only 3D blocking is handled. UGUI also raycasts with Physics2D when TwoD is set, and
            // it takes the ray length as the clip-plane span divided by the ray's z direction
            // rather than the span alone.
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay || (m_BlockingObjects & BlockingObjects.ThreeD) == 0)
                return float.MaxValue;
            float distanceToClipPlane = currentEventCamera.farClipPlane - currentEventCamera.nearClipPlane;
            RaycastHit hit;
            return Physics.Raycast(ray, out hit, distanceToClipPlane, m_BlockingMask) ? hit.distance : float.MaxValue;
        }

        /// <summary>The hit graphics, top-most (highest depth) first.</summary>
        private static void RaycastGraphics(Camera eventCamera, Vector2 pointerPosition, IList<Graphic> foundGraphics, List<Graphic> results)
        {
            foreach (var graphic in foundGraphics)
            {
                if (!graphic.raycastTarget || graphic.canvasRenderer.cull || graphic.depth == -1)
                    continue;
                if (!ContainsScreenPoint(graphic.rectTransform, pointerPosition, eventCamera, graphic.raycastPadding))
                    continue;
                if (eventCamera != null && eventCamera.WorldToScreenPoint(graphic.rectTransform.position).z > eventCamera.farClipPlane)
                    continue;
                if (graphic.Raycast(pointerPosition, eventCamera))
                    results.Add(graphic);
            }
            results.Sort((g1, g2) => g2.depth.CompareTo(g1.depth));
        }

        private static bool ContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam, Vector4 padding)
        {
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local))
                return false;
            var r = rect.rect;
            return local.x >= r.xMin + padding.x && local.x <= r.xMax - padding.z
                && local.y >= r.yMin + padding.y && local.y <= r.yMax - padding.w;
        }
    }
}
