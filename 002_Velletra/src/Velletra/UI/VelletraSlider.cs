/*
 * Extends the uGUI Slider with a two-way binding to a changeable float setting, plus pointer
 * start, drag and stop events that carry the current value. User changes flow from onValueChanged
 * into the setting, and setting changes flow back into the slider's value. The debounce flag keeps
 * the second path from writing the value straight back into the setting.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Velletra.UI
{
    [Serializable]
    public class VelletraSliderEvent : UnityEvent<VelletraPointerEvent, float> { }

    public class VelletraSlider : Slider
    {
        public VelletraSliderEvent OnStartPointerData;
        public VelletraSliderEvent OnChangePointerData;
        public VelletraSliderEvent OnStopPointerData;

        public MenuBindingsAttachment SrcBindings;
        public string ValueSetting;

        bool debounce;
        protected override void Start()
        {
            base.Start();

            if (!Application.isPlaying) return;

            onValueChanged.AddListener(ValueChanged);

            if (!SrcBindings.changeableFloats.ContainsKey(ValueSetting))
                throw new KeyNotFoundException(
                    $"Could not find key {ValueSetting} in {SrcBindings}'s changeableFloats");
            else
            {
                SrcBindings.changeableFloats[ValueSetting].ChangedEvent += OnChangedEvent;
                // Applies the setting's current value immediately so the slider starts in sync
                // with it.
                OnChangedEvent(SrcBindings.changeableFloats[ValueSetting].Value, 0);
            }
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // These guards let the object be destroyed in the editor, or before Start has run,
            // without a failed lookup.
            if (Application.isPlaying && SrcBindings != null && SrcBindings.changeableFloats.ContainsKey(ValueSetting))
                SrcBindings.changeableFloats[ValueSetting].ChangedEvent -= OnChangedEvent;
        }

        void ValueChanged(float f)
        {
            if (debounce) return;
            SrcBindings.changeableFloats[ValueSetting].Value = f;
        }

        void OnChangedEvent(float newvalue, float oldvalue)
        {
            // While debounce is set, the onValueChanged call triggered by the assignment below
            // returns early in ValueChanged.
            debounce = true;
            value = newvalue;
            debounce = false;
        }

        bool isDown;
        public override void OnPointerDown(PointerEventData eventData)
        {
            // A new press while one is still down ends the earlier press with a stop event, so
            // listeners see a stop before the next start.
            if (isDown) OnStopPointerData?.Invoke(eventData as VelletraPointerEvent, value);
            base.OnPointerDown(eventData);
            OnStartPointerData?.Invoke(eventData as VelletraPointerEvent, value);
            isDown = true;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            // The as cast yields null for pointer data that is not a VelletraPointerEvent, and
            // listeners receive that null.
            OnChangePointerData?.Invoke(eventData as VelletraPointerEvent, value);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            OnStopPointerData?.Invoke(eventData as VelletraPointerEvent, value);
            isDown = false;
        }
    }
}
