/*
 * A Button subclass that passes clicks to extra UnityEvents as VelletraPointerEvent, adds
 * double-click and long-hold events, forwards state transitions to child UiColorSchemeHandlers,
 * and can refuse focus. VR pointers click on pointer down and other pointers click on pointer
 * click. Every pointer down starts a 0.75 s timer that raises the long hold unless a pointer click
 * arrives first. Both pointer handlers cast the event data to VelletraPointerEvent.
 */
using System;
using System.Collections;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velletra.UI
{
    [Serializable]
    public class VelletraClickEvent : UnityEngine.Events.UnityEvent<VelletraPointerEvent> { }
    
    [Serializable]
    public class VelletraDoubleClickEvent : UnityEngine.Events.UnityEvent<VelletraPointerEvent> { }

    [Serializable]
    public class VelletraLongHoldEvent : UnityEngine.Events.UnityEvent<VelletraPointerEvent> { }

    public class VelletraButton : Button
    {
        public VelletraClickEvent OnClickPointerData;
        public VelletraDoubleClickEvent OnDoubleClickPointerData;
        public VelletraLongHoldEvent OnLongHoldPointerData;

        public bool AcceptsRightClicks;
        
        /// <summary>
        /// True from pointer down until the next pointer click; the hold routine reads it when its
        /// timer ends.
        /// </summary>
        private bool pointerDown;

        /// <summary>
        /// Handle to the pending hold timer, so a click can cancel it.
        /// </summary>
        private Coroutine delayedHoldRoutine;
        public override void OnPointerDown(PointerEventData eventData) 
        {
            if (!interactable) 
                return;
            
            // The cast throws if the event is not a VelletraPointerEvent.
            if (((VelletraPointerEvent)eventData).Context.IsVr())
            {
                //VR clicks are triggered on pointer down to mimic click events of Screen Pointer Events
                base.OnPointerClick(eventData);
                
                OnClickPointerData?.Invoke(eventData as VelletraPointerEvent);
            }

            // This is also set after a VR click, so a VR press held past 0.75 s without a pointer
            // click still raises the long hold.
            pointerDown = true;
            delayedHoldRoutine = Singletons.Scheduler().ExecCoRoutine(DelayedHoldRoutine((VelletraPointerEvent)eventData));
        }

        private IEnumerator DelayedHoldRoutine(VelletraPointerEvent holdEventData)
        {
            // Example: a press at 0 s released into a click at 0.5 s cancels the hold; a press
            // still down at 0.75 s raises it.
            yield return new WaitForSeconds(0.75f);

            // Invokes with the pointer event that started the hold.
            if (pointerDown)
                OnLongHoldPointerData?.Invoke(holdEventData);

            yield break;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!interactable)
                return;

            // The flag is cleared even when cancelling is skipped, so a still-running routine will
            // not fire.
            pointerDown = false;
            // Cancelling is attempted only while the scheduler still exists.
            if (delayedHoldRoutine != null && !Singletons.Scheduler().NullOrDestroyed())
                Singletons.Scheduler()?.CancelCoRoutine(delayedHoldRoutine);
            
            // VR already clicked on pointer down, so only other pointers click here.
            if (!((VelletraPointerEvent)eventData).Context.IsVr())
            {
                base.OnPointerClick(eventData);

                var eventPointerData = (VelletraPointerEvent)eventData;
                OnClickPointerData?.Invoke(eventPointerData);
            
                // A second click raises both the click and the double click. A third click, with
                // count 3, raises only the click.
                if(eventPointerData.clickCount == 2)
                    OnDoubleClickPointerData?.Invoke(eventPointerData);
            }
        }

        protected override void DoStateTransition(SelectionState state, bool instant)
        {
            // Nothing happens in edit mode.
            if (!Application.isPlaying)
                return;
            
            base.DoStateTransition(state, instant);

            foreach (var uiStyleMixer in GetComponentsInChildren<UiColorSchemeHandler>())
                uiStyleMixer.TransitionState((UiColorSchemeHandler.ButtonStateTransition)state);
        }

        //Buttons are the most prominent image in UIs. For XR purposes we want to disable that first button is pinged on
        public bool TakesFocus = true;

        /// <summary>
        /// When TakesFocus is false, Select does nothing, so programmatic focus is ignored.
        /// </summary>
        public override void Select()
        {
            if (!TakesFocus)
                return;

            base.Select();
        }
    }
}
