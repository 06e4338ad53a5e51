/*
 * Keeps a TextMeshProUGUI's font size in step with a named float setting from a
 * MenuBindingsAttachment, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;
using TMPro;
using Velletra.Base.Settings;

namespace Velletra.UI
{
    /// <summary>
    /// Bind font size setting to a textmesh text element
    /// </summary>
    public class FontSizeBinding : MonoBehaviour
    {
        public MenuBindingsAttachment SrcBindings;
        public string Binding;

        private void Start()
        {
            if (SrcBindings != null && !string.IsNullOrEmpty(Binding))
            {
                if (!SrcBindings.floats.ContainsKey(Binding))
                {
                    throw new System.Collections.Generic.KeyNotFoundException($"Could not find key {Binding} in {SrcBindings}'s colors");
                }

                SrcBindings.floats[Binding].ChangedEvent += OnChangedEvent;
                // Applies the current value straight away rather than waiting for a change; the
                // old value argument is ignored.
                OnChangedEvent(SrcBindings.floats[Binding].Value, 0f);
            }
        }

        private void OnChangedEvent(float newvalue, float oldvalue)
        {
            GetComponent<TextMeshProUGUI>().fontSize = newvalue;
        }

        private void OnDestroy()
        {
            // Mirrors the conditions in Start, so nothing is removed when no subscription could
            // have been made.
            if (SrcBindings == null || string.IsNullOrEmpty(Binding) || !SrcBindings.floats.ContainsKey(Binding)) return;
            SrcBindings.floats[Binding].ChangedEvent -= OnChangedEvent;
        }
    }
}
