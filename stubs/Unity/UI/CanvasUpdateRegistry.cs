// Stand-in for UGUI's UnityEngine.UI.CanvasUpdateRegistry (com.unity.ugui).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Queues the elements whose layout or graphics need rebuilding and rebuilds them during the
    /// canvas update (Canvas.willRenderCanvases, or Canvas.ForceUpdateCanvases): layout elements
    /// parents first through every layout stage, then graphics.
    /// </summary>
    public class CanvasUpdateRegistry
    {
        private static CanvasUpdateRegistry s_Instance;

        private bool m_PerformingLayoutUpdate;
        private bool m_PerformingGraphicUpdate;
        private readonly List<ICanvasElement> m_LayoutRebuildQueue = new List<ICanvasElement>();
        private readonly List<ICanvasElement> m_GraphicRebuildQueue = new List<ICanvasElement>();

        protected CanvasUpdateRegistry()
        {
            Canvas.willRenderCanvases += PerformUpdate;
        }

        public static CanvasUpdateRegistry instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new CanvasUpdateRegistry();
                return s_Instance;
            }
        }

        private static bool ObjectValidForUpdate(ICanvasElement element)
        {
            return element != null && !element.IsDestroyed();
        }

        private static int ParentCount(Transform child)
        {
            int count = 0;
            for (var parent = child != null ? child.parent : null; parent != null; parent = parent.parent)
                count++;
            return count;
        }

        private void PerformUpdate()
        {
            m_PerformingLayoutUpdate = true;
            CleanInvalidItems();
            m_LayoutRebuildQueue.Sort((x, y) => ParentCount(x.transform).CompareTo(ParentCount(y.transform)));
            // A layout root queued by this rebuild (a fitter resizing its rect) is rebuilt in this
            // update too, as in UGUI.
            for (int stage = 0; stage <= (int)CanvasUpdate.PostLayout; stage++)
            {
                for (int i = 0; i < m_LayoutRebuildQueue.Count; i++)
                {
                    var element = m_LayoutRebuildQueue[i];
                    try
                    {
                        if (ObjectValidForUpdate(element))
                            element.Rebuild((CanvasUpdate)stage);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            for (int i = 0; i < m_LayoutRebuildQueue.Count; i++)
            {
                if (ObjectValidForUpdate(m_LayoutRebuildQueue[i]))
                    m_LayoutRebuildQueue[i].LayoutComplete();
            }
            m_LayoutRebuildQueue.Clear();
            m_PerformingLayoutUpdate = false;

            // UGUI calls ClipperRegistry.instance.Cull() between the layout and graphic passes.
            // This stub goes straight from layout to the graphic rebuilds, so no clipping is
            // updated here.
            m_PerformingGraphicUpdate = true;
            var graphicQueue = m_GraphicRebuildQueue.ToArray();
            m_GraphicRebuildQueue.Clear();
            for (int stage = (int)CanvasUpdate.PreRender; stage < (int)CanvasUpdate.MaxUpdateValue; stage++)
            {
                foreach (var element in graphicQueue)
                {
                    try
                    {
                        if (ObjectValidForUpdate(element))
                            element.Rebuild((CanvasUpdate)stage);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            foreach (var element in graphicQueue)
            {
                if (ObjectValidForUpdate(element))
                    element.GraphicUpdateComplete();
            }
            m_PerformingGraphicUpdate = false;
        }

        private void CleanInvalidItems()
        {
            // Destroyed elements are dropped silently here. UGUI also calls LayoutComplete or
            // GraphicUpdateComplete on each destroyed element it removes.
            m_LayoutRebuildQueue.RemoveAll(e => e == null || e.IsDestroyed());
            m_GraphicRebuildQueue.RemoveAll(e => e == null || e.IsDestroyed());
        }

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            TryRegisterCanvasElementForLayoutRebuild(element);
        }

        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            return instance.InternalRegister(instance.m_LayoutRebuildQueue, element, false);
        }

        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            TryRegisterCanvasElementForGraphicRebuild(element);
        }

        public static bool TryRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            return instance.InternalRegister(instance.m_GraphicRebuildQueue, element, instance.m_PerformingGraphicUpdate);
        }

        private bool InternalRegister(List<ICanvasElement> queue, ICanvasElement element, bool performing)
        {
            if (performing)
            {
                Debug.LogError(string.Format("Trying to add {0} for rebuild while we are already inside a rebuild loop. This is not supported.", element));
                return false;
            }
            if (queue.Contains(element))
                return false;
            queue.Add(element);
            return true;
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            // Removes without calling the completion callbacks and without checking for an update
            // in progress. UGUI calls LayoutComplete or GraphicUpdateComplete on removal, and logs
            // an error instead of removing while that queue is being rebuilt.
            instance.m_LayoutRebuildQueue.Remove(element);
            instance.m_GraphicRebuildQueue.Remove(element);
        }

        public static bool IsRebuildingLayout()
        {
            return instance.m_PerformingLayoutUpdate;
        }
    }
}
