/*
 * Opens and closes a target object as a dropdown and exposes the open state to the menu bindings;
 * the target starts hidden.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class TemporaryDropdownOpener : MenuBindingsAttachment
    {
        [SerializeField] private GameObject target;
        
        public Setting<bool> IsOpen;

        private void Awake()
        {
            IsOpen = new Setting<bool>(false);

            IsOpen.ChangedEvent += IsOpenOnChangedEvent;

            bools["IsOpen"] = IsOpen;
            target.SetActive(false);
        }

        /// <summary>
        /// Any code that sets IsOpen to false hides the target, not only Toggle, but opening the
        /// target happens only through Toggle.
        /// </summary>
        private void IsOpenOnChangedEvent(bool newValue, bool oldValue)
        {
            if (!newValue)
                target.SetActive(false);
        }

        public void Toggle()
        {
            IsOpen.Toggle();
            target.SetActive(IsOpen.Value);
        }
    }
}
