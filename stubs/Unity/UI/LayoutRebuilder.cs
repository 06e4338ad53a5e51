// Stand-in for UGUI's UnityEngine.UI.LayoutRebuilder (com.unity.ugui).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Rebuilds the layout under a root rect: sizes are calculated children first, then
    /// controllers set rects parents first, horizontally and then vertically.
    /// </summary>
    public class LayoutRebuilder : ICanvasElement
    {
        private RectTransform m_ToRebuild;

        private LayoutRebuilder(RectTransform controller)
        {
            m_ToRebuild = controller;
        }

        public Transform transform
        {
            get { return m_ToRebuild; }
        }

        public bool IsDestroyed()
        {
            return m_ToRebuild == null;
        }

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.Layout)
                return;
            PerformLayoutCalculation(m_ToRebuild, e => e.CalculateLayoutInputHorizontal());
            PerformLayoutControl(m_ToRebuild, c => c.SetLayoutHorizontal());
            PerformLayoutCalculation(m_ToRebuild, e => e.CalculateLayoutInputVertical());
            PerformLayoutControl(m_ToRebuild, c => c.SetLayoutVertical());
        }

        public void LayoutComplete()
        {
        }

        public void GraphicUpdateComplete()
        {
        }

        /// <summary>Rebuilds the layout of this rect and its children now.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
                return;
            new LayoutRebuilder(layoutRoot).Rebuild(CanvasUpdate.Layout);
        }

        /// <summary>Queues a rebuild of the top-most layout group that drives this rect.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null || rect.gameObject == null)
                return;

            var layoutRoot = rect;
            while (true)
            {
                var parent = layoutRoot.parent as RectTransform;
                if (parent == null || !ValidLayoutGroup(parent))
                    break;
                layoutRoot = parent;
            }

            // No group above and no controller here: nothing drives this rect.
            if (layoutRoot == rect && !ValidController(layoutRoot))
                return;

            // Rebuilders of the same root are equal, so the registry queues each root once.
            CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(layoutRoot));
        }

        public override bool Equals(object obj)
        {
            var other = obj as LayoutRebuilder;
            return other != null && other.m_ToRebuild == m_ToRebuild;
        }

        public override int GetHashCode()
        {
            return m_ToRebuild != null ? m_ToRebuild.GetHashCode() : 0;
        }

        private static bool ValidLayoutGroup(RectTransform parent)
        {
            foreach (var group in parent.GetComponents<ILayoutGroup>())
            {
                if (IsEnabled(group))
                    return true;
            }
            return false;
        }

        private static bool ValidController(RectTransform layoutRoot)
        {
            foreach (var controller in layoutRoot.GetComponents<ILayoutController>())
            {
                if (IsEnabled(controller))
                    return true;
            }
            return false;
        }

        private static bool IsEnabled(object component)
        {
            // Components that are not Behaviours count as enabled in every use here; Unity's
            // MarkLayoutForRebuild only accepts an active, enabled Behaviour when it looks for a
            // layout group or controller.
            var behaviour = component as Behaviour;
            return behaviour == null || behaviour.isActiveAndEnabled;
        }

        private static void PerformLayoutControl(RectTransform rect, Action<ILayoutController> action)
        {
            if (rect == null)
                return;
            var controllers = new List<ILayoutController>();
            foreach (var controller in rect.GetComponents<ILayoutController>())
            {
                if (IsEnabled(controller))
                    controllers.Add(controller);
            }
            if (controllers.Count == 0)
                return;

            // Self controllers (fitters) size the rect before groups lay out its children.
            foreach (var controller in controllers)
            {
                if (controller is ILayoutSelfController)
                    action(controller);
            }
            foreach (var controller in controllers)
            {
                if (controller is ILayoutSelfController)
                    continue;
                var scrollRect = controller as ScrollRect;
                if (scrollRect == null || scrollRect.content != rect)
                    action(controller);
            }
            for (int i = 0; i < rect.childCount; i++)
                PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
        }

        private static void PerformLayoutCalculation(RectTransform rect, Action<ILayoutElement> action)
        {
            if (rect == null)
                return;
            var elements = new List<ILayoutElement>();
            foreach (var element in rect.GetComponents<ILayoutElement>())
            {
                if (IsEnabled(element))
                    elements.Add(element);
            }
            // Unity descends into the children whenever any ILayoutGroup component is present,
            // even a disabled one; this stub requires an enabled group before it recurses.
            if (elements.Count == 0 && !ValidLayoutGroup(rect))
                return;

            // Children first, so a group's sizes include its children's.
            for (int i = 0; i < rect.childCount; i++)
                PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
            foreach (var element in elements)
                action(element);
        }

        public override string ToString()
        {
            return "(Layout Rebuilder for) " + m_ToRebuild;
        }
    }
}
