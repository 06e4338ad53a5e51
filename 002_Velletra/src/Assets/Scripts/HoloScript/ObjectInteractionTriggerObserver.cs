/*
 * Turns pointer and button input on an object into script trigger events. Setup stores the trigger
 * definition and sets a script-trigger marker on each PartDataContainer beneath the object, and
 * Shutdown unsets it. For an interact trigger, a non-dragged press stores the pointing state, and
 * the matching non-dragged release raises TriggerEvent with the modifiers from the press. For a
 * point trigger, pointer entry raises the event at once. Both cases attach a ray intersection
 * built from the pointing state, and Setup must run before input arrives because the relevance
 * checks read the trigger definition.
 */
using System;
using Velletra.Base;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.Runtime;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;
using Velletra.HoloScript.Runtime.Values;
using Velletra.LiveRoomSystem;
using UnityEngine;


namespace Assets.Scripts.HoloScript
{
    public class ObjectInteractionTriggerObserver : MonoBehaviour, IUiInputReceiver
    {
        /// <summary>
        /// Assigned in Setup; the relevance checks read its fields.
        /// </summary>
        private InteractionTrigger triggerData;
        /// <summary>
        /// Pointing state captured at a non-dragged press; ReceiveInteractionEnd takes its modifier
        /// keys from here.
        /// </summary>
        private PointingState downState;

        public event EventHandler<InteractionTriggerEvent> TriggerEvent;

        /// <summary>
        /// Hand controllers follow enableXrInteractions and desktop follows enable2dInteractions,
        /// each allowed when unset; any other controller type is always allowed.
        /// </summary>
        private bool IsRelevantContext(IContextAccessor context)
        {
            var type = context.Get<ContextIdentifier>().Type;

            switch (type)
            {
                case ContextIdentifier.ControllerType.LeftHand:
                case ContextIdentifier.ControllerType.RightHand:
                    return triggerData.enableXrInteractions ?? true;
                case ContextIdentifier.ControllerType.Desktop:
                    return triggerData.enable2dInteractions ?? true;
            }

            return true;
        }

        /// <summary>
        /// Only interact triggers respond to buttons, and only to buttons in the Execute category;
        /// point triggers fire from ReceivePointingBegin instead.
        /// </summary>
        private bool IsRelevantButton(ButtonState button)
        {
            return triggerData.interactionType == "interact" &&
                   button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
        }

        public bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
        {
            return IsRelevantContext(c) && IsRelevantButton(button);
        }

        public void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
        {
            if (IsRelevantContext(c) && IsRelevantButton(button))
            {
                // Drags don't count as clicks: neither this press nor the release below records or
                // fires anything when the button was dragged.
                if (!button.WasDragged)
                {
                    downState = state;
                }
            }
        }

        public void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
        {
            if (IsRelevantContext(c) && IsRelevantButton(button))
            {
                if (!button.WasDragged)
                {
                    // Modifiers come from the press, not the release, so Shift held at press and
                    // let go before release still reports shiftDown as true.
                    TriggerEvent?.Invoke(this, new InteractionTriggerEvent()
                    {
                        interactorType = c.ControllerType.ToJsString(),
                        trigger = triggerData,
                        
                        modifiers = new InteractorModifierState()
                        {
                            altDown = downState.AltDown,
                            ctrlDown = downState.CtrlDown,
                            shiftDown = downState.ShiftDown,
                        },
                        intersection = PointingStateToJsRayIntersection(state)
                    });
                }
            }
        }

        /// <summary>
        /// The hit property id stays null when nothing was hit or the session object tracker has no
        /// id for the hit object.
        /// </summary>
        public static RayIntersection PointingStateToJsRayIntersection(PointingState ps)
        {
            PropertyId xObjId = null;

            if (ps.ObjectRaycastedTo != null)
            {
                var objId = Singletons.SessionObjectTracker().FindIdWithGameObject(ps.ObjectRaycastedTo);

                if (objId != null)
                    xObjId = objId;
            }

            return new RayIntersection()
            {
                hitDistance = ps.HitDistance,
                hitNormal = ps.HitNormal.ToFloat3(),
                hitPosition = ps.HitPos.ToFloat3(),
                hitPropertyId = xObjId,
                pointerRayOrigin = ps.PointerRay.origin.ToFloat3(),
                pointerRayVector = ps.PointerRay.direction.ToFloat3()
            };
        }


        public bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
        {
            return IsRelevantContext(c) && IsRelevantButton(button);
        }

        public void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
        {
        }

        /// <summary>
        /// Accepts every pointing event; filtering by context and trigger type happens in
        /// ReceivePointingBegin.
        /// </summary>
        public bool ReceivePointingAllowed(IContextAccessor context, PointingState state)
        {
            return true;
        }

        public void ReceivePointing(IContextAccessor c, PointingState state)
        {
        }

        /// <summary>
        /// Fires as soon as the pointer enters, with no button involved, so the modifiers come from
        /// the current pointing state.
        /// </summary>
        public void ReceivePointingBegin(IContextAccessor c, PointingState state)
        {
            if (IsRelevantContext(c) && triggerData.interactionType == "point")
            {
                TriggerEvent?.Invoke(this, new InteractionTriggerEvent()
                {
                    interactorType = c.ControllerType.ToJsString(),
                    trigger = triggerData,
                    
                    modifiers = new InteractorModifierState()
                    {
                        altDown = state.AltDown,
                        ctrlDown = state.CtrlDown,
                        shiftDown = state.ShiftDown,
                    },
                    intersection = PointingStateToJsRayIntersection(state)
                });
            }
        }

        public void ReceivePointingEnd(IContextAccessor c, PointingState state)
        {
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public string GetContextName()
        {
            return "Script Trigger";
        }

        public bool DependentOnInteractionPermissions => false;

        public int PriorityLevel => 5;

        public CursorData OverridingCursor { get; }

        public void Setup(InteractionTrigger trigger)
        {
            triggerData = trigger;

            //turn on interactability

            var children = GetComponentsInChildren<PartDataContainer>(true);

            foreach (var pConn in children)
            {
                // Includes inactive children; Shutdown walks the same child search and calls Unset
                // on each.
                pConn.Get<PartScriptTriggersCount>().ScriptTriggerCount.Set();
            }
        }

        public void Shutdown()
        {
            // Skips the child walk when the component is already null or destroyed.
            if (this.NullOrDestroyed())
                return;

            //turn off interactability

            var children = GetComponentsInChildren<PartDataContainer>(true);

            foreach (var pConn in children)
            {
                pConn.Get<PartScriptTriggersCount>().ScriptTriggerCount.Unset();
            }
        }
    }
}
