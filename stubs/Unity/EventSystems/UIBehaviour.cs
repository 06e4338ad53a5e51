// Stand-in for UGUI's UnityEngine.EventSystems.UIBehaviour (com.unity.ugui).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of every UGUI component: the message methods are protected virtuals so that product
    /// subclasses override them; the player loop calls them by name as Unity does.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        protected virtual void OnBeforeTransformParentChanged()
        {
        }

        protected virtual void OnTransformParentChanged()
        {
        }

        protected virtual void OnDidApplyAnimationProperties()
        {
        }

        protected virtual void OnCanvasGroupChanged()
        {
        }

        protected virtual void OnCanvasHierarchyChanged()
        {
        }

        /// <summary>True once the object has been destroyed (Unity's fake null).</summary>
        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}
