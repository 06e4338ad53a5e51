// Stand-in for UGUI's UnityEngine.UI.Graphic (com.unity.ugui). Nothing is drawn: a graphic keeps
// its colour, material and raycast settings, registers with its canvas while enabled, and is hit
// by raycasts inside its rect.
using System;
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    [ExecuteAlways]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        private static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] private Vector4 m_RaycastPadding = new Vector4();

        [NonSerialized] private CanvasRenderer m_CanvasRenderer;
        [NonSerialized] private Coroutine m_ColorTween;

        public static Material defaultGraphicMaterial
        {
            get
            {
                // UGUI returns Canvas.GetDefaultCanvasMaterial() here, while this stub builds its
                // own material from the UI/Default shader on first use and caches it.
                if (s_DefaultUI == null)
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set
            {
                if (m_RaycastTarget == value)
                    return;
                m_RaycastTarget = value;
                if (isActiveAndEnabled)
                    GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
            }
        }

        /// <summary>Grows (negative) or shrinks (positive) the hit area: left, bottom, right, top.</summary>
        public Vector4 raycastPadding
        {
            get { return m_RaycastPadding; }
            set { m_RaycastPadding = value; }
        }

        /// <summary>The draw order on the canvas; -1 until the canvas has drawn the graphic.</summary>
        public int depth
        {
            get
            {
                var c = canvas;
                return c != null ? c.GetDepth(this) : -1;
            }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The nearest enabled canvas on this object or above.</summary>
        public Canvas canvas
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled)
                        return c;
                }
                return null;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null)
                        m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Material materialForRendering
        {
            // Returns material unchanged, whereas UGUI first passes it through every
            // IMaterialModifier on the object, such as a mask.
            get { return material; }
        }

        public virtual Texture mainTexture
        {
            // Always null in this stub, whereas UGUI's Graphic gives the white texture, so a plain
            // graphic still has a texture to draw with.
            get { return null; }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (!IsActive())
                return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            // UGUI also sets a vertices-dirty flag and calls any registered dirty callback, while
            // this stub only queues the graphic, so Rebuild cannot tell which part changed.
            if (!IsActive())
                return;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive())
                return;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy)
            {
                // A size change made by the layout rebuild itself does not ask for another layout.
                SetVerticesDirty();
                if (!CanvasUpdateRegistry.IsRebuildingLayout())
                    SetLayoutDirty();
            }
        }

        protected override void OnBeforeTransformParentChanged()
        {
            GraphicRegistry.UnregisterGraphicForCanvas(canvas, this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            if (!IsActive())
                return;
            GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
            SetAllDirty();
        }

        protected override void OnCanvasHierarchyChanged()
        {
            // UGUI also unregisters the graphic from the canvas it was under before, and
            // unregisters it outright when inactive, while this stub only registers with the
            // current canvas.
            if (IsActive())
                GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
        }

        /// <summary>The canvas update of this graphic: hands material and texture to the renderer.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            // No mesh is built here: UGUI's PreRender rebuild regenerates geometry through
            // OnPopulateMesh when the vertices are dirty and updates the material only when it is
            // dirty, while this stub resends material and texture on every rebuild.
            if (update != CanvasUpdate.PreRender || canvasRenderer.cull)
                return;
            canvasRenderer.materialCount = 1;
            canvasRenderer.SetMaterial(materialForRendering, 0);
            canvasRenderer.SetTexture(mainTexture);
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
            GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            // UGUI also clears the canvas renderer on disable, while this stub leaves the renderer
            // as it was.
            GraphicRegistry.UnregisterGraphicForCanvas(canvas, this);
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            GraphicRegistry.UnregisterGraphicForCanvas(canvas, this);
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            base.OnDestroy();
        }

        /// <summary>
        /// Whether a raycast at the screen point reaches this graphic: walks up the hierarchy asking
        /// each enabled ICanvasRaycastFilter (masks, canvas groups), stopping at an override-sorting
        /// canvas or at a group that ignores its parents.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return false;

            bool ignoreParentGroups = false;
            bool continueTraversal = true;
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var component in t.GetComponents<Component>())
                {
                    var c = component as Canvas;
                    if (c != null && c.overrideSorting)
                        continueTraversal = false;

                    var filter = component as ICanvasRaycastFilter;
                    if (filter == null)
                        continue;

                    var behaviour = component as Behaviour;
                    if (behaviour != null && !behaviour.isActiveAndEnabled)
                        continue;

                    var group = component as CanvasGroup;
                    if (group != null)
                    {
                        if (!ignoreParentGroups && group.ignoreParentGroups)
                        {
                            ignoreParentGroups = true;
                            if (!filter.IsRaycastLocationValid(sp, eventCamera))
                                return false;
                        }
                        else if (!ignoreParentGroups && !filter.IsRaycastLocationValid(sp, eventCamera))
                        {
                            return false;
                        }
                    }
                    else if (!filter.IsRaycastLocationValid(sp, eventCamera))
                    {
                        return false;
                    }
                }
                if (!continueTraversal)
                    break;
            }
            return true;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        /// <summary>
        /// Tweens the renderer colour (not color) to the target over duration; only the channels
        /// asked for change. An inactive graphic or a zero duration jumps to the target.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha)
                return;
            var start = canvasRenderer.GetColor();
            if (!useRGB)
                targetColor = new Color(start.r, start.g, start.b, targetColor.a);
            else if (!useAlpha)
                targetColor = new Color(targetColor.r, targetColor.g, targetColor.b, start.a);

            if (m_ColorTween != null)
            {
                StopCoroutine(m_ColorTween);
                m_ColorTween = null;
            }
            if (start.Equals(targetColor))
                return;
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                canvasRenderer.SetColor(targetColor);
                return;
            }
            m_ColorTween = StartCoroutine(ColorTween(start, targetColor, duration, ignoreTimeScale));
        }

        private IEnumerator ColorTween(Color start, Color target, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(start, target, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            canvasRenderer.SetColor(target);
            m_ColorTween = null;
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }
    }
}
