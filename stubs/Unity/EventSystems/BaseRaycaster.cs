// Stand-in for UGUI's UnityEngine.EventSystems.BaseRaycaster (com.unity.ugui).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>A raycaster registers itself while enabled; EventSystem.RaycastAll asks each one.</summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        [NonSerialized] private BaseRaycaster m_RootRaycaster;

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority
        {
            get { return int.MinValue; }
        }

        public virtual int renderOrderPriority
        {
            get { return int.MinValue; }
        }

        /// <summary>The top-most raycaster in this object's parents (used to compare depths).</summary>
        public BaseRaycaster rootRaycaster
        {
            get
            {
                if (m_RootRaycaster == null)
                {
                    var raycasters = GetComponentsInParent<BaseRaycaster>();
                    if (raycasters.Length != 0)
                        m_RootRaycaster = raycasters[raycasters.Length - 1];
                }
                return m_RootRaycaster;
            }
        }

        public override string ToString()
        {
            return "Name: " + gameObject + "\neventCamera: " + eventCamera + "\nsortOrderPriority: " + sortOrderPriority
                + "\nrenderOrderPriority: " + renderOrderPriority;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RaycasterManager.AddRaycaster(this);
        }

        protected override void OnDisable()
        {
            RaycasterManager.RemoveRaycasters(this);
            base.OnDisable();
        }

        protected override void OnCanvasHierarchyChanged()
        {
            base.OnCanvasHierarchyChanged();
            m_RootRaycaster = null;
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            m_RootRaycaster = null;
        }
    }
}
