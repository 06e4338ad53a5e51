/*
 * Implements a two-dimensional slider. A press or drag on this rect moves the handle and maps the
 * hit point into the minX to maxX by minY to maxY range, then writes the result to a bound Vector2
 * setting. Changes to the setting flow back through SettingOnChangedEvent into CurrentX, CurrentY
 * and the handle position. Drags are only accepted from the context that started the press. The
 * start, change and stop events report the current value.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Velletra.UI
{
    [Serializable]
    public class VelletraSliderAreaEvent : UnityEvent<VelletraPointerEvent, Vector2> { }

    public class VelletraSliderArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IInitializePotentialDragHandler, IDragHandler
    {
        [SerializeField] GameObject handle;
        [SerializeField] float minX;
        [SerializeField] float maxX = 1;
        [SerializeField] float minY;
        [SerializeField] float maxY = 1;

        [Header("Current Value:")]
        public float CurrentX;
        public float CurrentY;

        public VelletraSliderAreaEvent OnStartPointerData;
        public VelletraSliderAreaEvent OnChangePointerData;
        public VelletraSliderAreaEvent OnStopPointerData;

        /// <summary>
        /// The context of the pointer holding the current press, or null when no press is active.
        /// </summary>
        IContextAccessor clickingContext;

        public MenuBindingsAttachment SrcBindings;
        public string ValueSetting;

        /// <summary>
        /// Starts as a local setting, so OnDestroy and UpdatePos have a target even when Start
        /// never binds one, for example outside play mode.
        /// </summary>
        ISetting<Vector2> setting = new Setting<Vector2>(Vector2.zero);
        void Start()
        {
            if (!Application.isPlaying) return;
            
            if (!SrcBindings.changeableVec2s.ContainsKey(ValueSetting))
                throw new KeyNotFoundException(
                    $"Could not find key {ValueSetting} in {SrcBindings}'s changeableFloats");
            else
            {
                setting = SrcBindings.changeableVec2s[ValueSetting];
                setting.ChangedEvent += SettingOnChangedEvent;
                SettingOnChangedEvent(SrcBindings.changeableVec2s[ValueSetting].Value, Vector2.zero);
            }
        }

        void OnDestroy()
        {
            setting.ChangedEvent -= SettingOnChangedEvent;
        }

        /// <summary>
        /// Maps the value back to a handle position. With minX 0, maxX 10 and a rect 200 wide, x =
        /// 2.5 normalizes to 0.25 and places the handle 50 units from the anchor.
        /// </summary>
        void SettingOnChangedEvent(Vector2 newvalue, Vector2 oldvalue)
        {
             CurrentX = newvalue.x;
             CurrentY = newvalue.y;
             
             var normalizedX = (CurrentX - minX) / (maxX - minX);
             var normalizedY = (CurrentY - minY) / (maxY - minY);
             var rect= GetComponent<RectTransform>().rect;
             var pos = new Vector2(normalizedX * rect.width, normalizedY  * rect.height);
             handle.GetComponent<RectTransform>().anchoredPosition = pos;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A press from a new pointer while another is active ends the earlier press with a
            // stop event before it takes over.
            if (clickingContext != null) OnStopPointerData?.Invoke(eventData as VelletraPointerEvent, new Vector2(CurrentX,CurrentY));
            clickingContext = (eventData as VelletraPointerEvent).Context;
            
            // Focus us so that we don't let go on drag
            EventSystem.current.SetSelectedGameObject(gameObject);
            // A press moves the value to the hit point right away, so both a start event and a
            // change event fire.
            UpdatePos(GetNormalizedHitPos(eventData as VelletraPointerEvent));
            OnStartPointerData?.Invoke(eventData as VelletraPointerEvent, new Vector2(CurrentX,CurrentY));
            OnChangePointerData?.Invoke(eventData as VelletraPointerEvent, new Vector2(CurrentX,CurrentY));
        }
        
        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            
        }

        /// <summary>
        /// Drags from any context other than the one that pressed are ignored.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            // Make sure we're the same user, we don't want to get a second opinion
            if ((eventData as VelletraPointerEvent).Context.Equals(clickingContext))
            {
                UpdatePos(GetNormalizedHitPos(eventData as VelletraPointerEvent));
                OnChangePointerData?.Invoke(eventData as VelletraPointerEvent, new Vector2(CurrentX,CurrentY));
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Ending the press here means the next OnPointerDown sends no extra stop event.
            clickingContext = null;
            OnStopPointerData?.Invoke(eventData as VelletraPointerEvent, new Vector2(CurrentX,CurrentY));
        }

        void UpdatePos(Vector2 normalizedPos)
        {
            // Scales the normalized 0 to 1 position into the range. With minY -1 and maxY 1, a
            // normalized 0.75 gives 0.5.
            CurrentX = minX + (normalizedPos.x * (maxX - minX));
            CurrentY = minY + (normalizedPos.y * (maxY - minY));
            // Writing the setting can raise ChangedEvent into SettingOnChangedEvent, which works
            // out the same handle position again.
            setting.Value = new Vector2(CurrentX, CurrentY);

            var pos = new Vector2(normalizedPos.x * GetComponent<RectTransform>().rect.width, normalizedPos.y * GetComponent<RectTransform>().rect.height);
            handle.GetComponent<RectTransform>().anchoredPosition = pos;
        }

        Vector2 GetNormalizedHitPos(VelletraPointerEvent ev)
        {
            var hitpos = ev.PointingState.HitPos;
            
            // The local hit point is treated as centred on the rect, which assumes a centre pivot.
            // Adding half the size moves it to 0 at the left or bottom edge, so with width 200 a
            // local x of -50 gives (-50 + 100) / 200 = 0.25. Clamping keeps a pointer dragged
            // outside the rect on the nearest edge.
            var localHitPos = transform.InverseTransformPoint(hitpos);
            var rect = GetComponent<RectTransform>().rect;

            var width = rect.width;
            var xNorm = (localHitPos.x + width / 2) / width;
            
            var height = rect.height;
            var yNorm = (localHitPos.y + height / 2) / height;
            
            return new Vector2(Mathf.Clamp(xNorm, 0, 1), Mathf.Clamp(yNorm, 0, 1));
        }
    }
}
