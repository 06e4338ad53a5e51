/*
 * Grows or shrinks the transforms in scalerChildren to follow pointer focus on this object. They
 * start at the default scale of 2.5, move toward pointedAtScale when pointing begins, and move
 * back when it ends. Interaction and change requests are always refused, so pointing is the only
 * input that has an effect.
 */
using Velletra.Base.Math;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class ObjectTagPointerInteraction : MonoBehaviour, IUiInputReceiver
    {
        private SessionObject context;
        public List<Transform> scalerChildren = new List<Transform>();
        public float pointedAtScale = 1f;
        private float targetScale = defaultScale;
        private const float defaultScale = 2.5f;
        private float currentScale;

        public void SetSessionObject(SessionObject sob)
        {
            context = sob;
        }

        public SessionObject AffectedObject => context;

        public void Start()
        {
            currentScale = targetScale;
            foreach (var child in scalerChildren)
            {
                child.localScale = new Vector3(currentScale, currentScale, currentScale);
            }
        }

        public void Update()
        {
            // Within 0.01 of the target the scale stops changing, so each frame moves it toward
            // the target with factor 0.2 only until it gets close.
            if (Mathf.Abs(currentScale - targetScale) < .01f)
                return;
            currentScale = Interp.Lerp(currentScale, targetScale, 0.2f);
            foreach (var child in scalerChildren)
            {
                child.localScale = new Vector3(currentScale, currentScale, currentScale);
            }
        }

        public bool ReceivePointingAllowed(IContextAccessor context, PointingState state)
        {
            return true;
        }

        public void ReceivePointingBegin(IContextAccessor context, PointingState state)
        {
            targetScale = pointedAtScale;
        }

        public void ReceivePointing(IContextAccessor c, PointingState state)
        {
            //nothing
        }

        public GameObject GetGameObject()
        {
            // After OnDestroy has set destroyed, this returns null instead of the destroyed
            // object.
            return !destroyed ? gameObject : null;
        }

        public virtual void ReceivePointingEnd(IContextAccessor context, PointingState state)
        {
            // Pointing can end after destruction. The check stops that late call from changing
            // targetScale.
            if (destroyed) return; //event called after destruction...
            targetScale = defaultScale;
        }

        private bool destroyed;

        private void OnDestroy()
        {
            destroyed = true;
        }

        /// <summary>
        /// Returning false here and in ReceiveChangeAllowed declines button interaction and
        /// changes.
        /// </summary>
        public bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
        {
            return false;
        }

        public void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
        {
            //nothing
        }

        public bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
        {
            return false;
        }

        public void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
        {
            //nothing
        }

        public void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
        {
            //nothing
        }

        public string GetContextName()
        {
            return null;
        }

        public bool DependentOnInteractionPermissions => true;

        public int PriorityLevel => 0;

        /// <summary>
        /// This property has no setter and is never assigned, so it keeps its default value.
        /// </summary>
        public CursorData OverridingCursor { get; }
    }
}
