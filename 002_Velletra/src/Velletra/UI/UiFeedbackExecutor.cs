/*
 * Turns pointer events on UI elements into controller haptic pulses and sounds. UiFeedbackExecutor
 * maps enter, exit, down and up to configurable pulses and sounds, and UiFeedbackExecutorDrag
 * gives feedback during a drag once the pointer has moved far enough. Both go through
 * UiFeedbackHelpers, which read the context from a VelletraPointerEvent and skip None values.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velletra.UI
{
    //Invokes haptic feedback and sound feedback in response to pointer events
    public class UiFeedbackExecutor : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        [Header("Haptic Feedback")]
        public HapticPulseType OnEnterPulse = HapticPulseType.ShortBurst;
        /// <summary>
        /// Left at the enum's default value, unlike the other pulses.
        /// </summary>
        public HapticPulseType OnExitPulse;
        public HapticPulseType OnDownPulse = HapticPulseType.ShortBurst;
        public HapticPulseType OnUpPulse = HapticPulseType.ShortBurst;

        [Header("Sounds")]
        public SerializableSoundContent.Sounds OnEnterSound = SerializableSoundContent.Sounds.None;
        public SerializableSoundContent.Sounds OnDownSound = SerializableSoundContent.Sounds.Click;
        public SerializableSoundContent.Sounds OnUpSound = SerializableSoundContent.Sounds.None;
        public SerializableSoundContent.Sounds OnExitSound = SerializableSoundContent.Sounds.None;

        public void OnPointerEnter(PointerEventData eventData)
        {
            UiFeedbackHelpers.TryExecuteHaptic(eventData, OnEnterPulse);
            UiFeedbackHelpers.TryPlaySound(eventData, OnEnterSound);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            UiFeedbackHelpers.TryExecuteHaptic(eventData, OnDownPulse);
            UiFeedbackHelpers.TryPlaySound(eventData, OnDownSound);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            UiFeedbackHelpers.TryExecuteHaptic(eventData, OnUpPulse);
            UiFeedbackHelpers.TryPlaySound(eventData, OnUpSound);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            UiFeedbackHelpers.TryExecuteHaptic(eventData, OnExitPulse);
            UiFeedbackHelpers.TryPlaySound(eventData, OnExitSound);
        }
    }

    public class UiFeedbackExecutorDrag : MonoBehaviour, IInitializePotentialDragHandler, IDragHandler
    {
        [Header("Haptic Feedback")]
        public HapticPulseType OnDragPulse = HapticPulseType.SingleTick;

        [Header("Sounds")]
        public SerializableSoundContent.Sounds OnDragSound = SerializableSoundContent.Sounds.Pop;

        /// <summary>
        /// Position of the last drag feedback; because it starts at zero, the first drag event
        /// fires unless its hit point lies within 0.05 of the origin.
        /// </summary>
        Vector3 prevSoundPos = Vector3.zero;

        public void OnInitializePotentialDrag(PointerEventData eventData) { }

        public void OnDrag(PointerEventData eventData)
        {
            // This assumes the event is a VelletraPointerEvent. Any other PointerEventData would
            // throw a null reference here.
            var pos = (eventData as VelletraPointerEvent).PointingState.HitPos;
            // Throttles feedback by distance: with the last point at (0,0,0), a hit at (0.03,0,0)
            // stays silent, while one at (0.06,0,0) fires and becomes the new reference.
            if ((pos - prevSoundPos).magnitude > 0.05f)
            {
                UiFeedbackHelpers.TryExecuteHaptic(eventData, OnDragPulse);
                UiFeedbackHelpers.TryPlaySound(eventData, OnDragSound);
                prevSoundPos = pos;
            }
        }
    }

    /// <summary>
    /// Stateless helpers shared by both executors; each casts eventData to VelletraPointerEvent to
    /// reach the interaction context.
    /// </summary>
    public static class UiFeedbackHelpers
    {
        public static void TryExecuteHaptic(PointerEventData eventData, HapticPulseType pulse)
        {
            var c = (eventData as VelletraPointerEvent).Context;
            // Haptics are skipped outside VR and for None pulses; the pulse goes through the
            // context's IHapticPulseExecutor.
            if (!c.IsVr()) return;
            if (pulse == HapticPulseType.None) return;

            c.Get<IHapticPulseExecutor>().HapticPulse(pulse);
        }

        public static void TryPlaySound(PointerEventData eventData, SerializableSoundContent.Sounds sound)
        {
            var c = (eventData as VelletraPointerEvent).Context;
            // Sound plays both in and out of VR; only None is skipped, and the clip comes from the
            // shared UI prefab lookup.
            if (sound == SerializableSoundContent.Sounds.None) return;

            c.Get<ControllerAudioManager>().TryPlaySingleClip(Singletons.UiPrefabLookup().GetSound(sound));
        }
    }
}
