/*
 * Sets this object's width from a bound float setting and leaves its height unchanged. Start
 * subscribes only in play mode, throws if the key is missing and applies the current value
 * immediately, and OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    
    public class VelletraSizeControllerWidth : MonoBehaviour
    {
        public MenuBindingsAttachment SrcBindings;
        public string FloatSetting;

        protected void Start()
        {
            if (!Application.isPlaying) return;

            if (!SrcBindings.floats.ContainsKey(FloatSetting))
                throw new KeyNotFoundException(
                    $"Could not find key {FloatSetting} in {SrcBindings}'s floats");
            else
            {
                SrcBindings.floats[FloatSetting].ChangedEvent += OnChangedEvent;
                OnChangedEvent(SrcBindings.floats[FloatSetting].Value, 0);
            }
        }

        void OnChangedEvent(float newvalue, float oldvalue)
        {
            // With a LayoutElement present, the value becomes both the minimum and the preferred
            // width, so a layout group cannot shrink the object below it. Otherwise sizeDelta.x is
            // set directly and the old height is kept.
            var layoutElement = GetComponent<LayoutElement>();

            if (layoutElement != null)
            {
                layoutElement.minWidth = newvalue;
                layoutElement.preferredWidth = newvalue;
            }
            else
            {
                var oldsize = GetComponent<RectTransform>().sizeDelta;
                
                GetComponent<RectTransform>().sizeDelta = new Vector2(newvalue, oldsize.y);   
            }
        }

        void OnDestroy()
        {
            SrcBindings.floats[FloatSetting].ChangedEvent -= OnChangedEvent;
        }
    }
}
