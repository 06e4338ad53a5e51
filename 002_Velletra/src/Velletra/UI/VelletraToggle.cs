/*
 * Keeps a Unity Toggle and a writable bool in SrcBindings.changeableBools in sync both ways:
 * clicks write the setting, and setting changes set isOn. The wiring happens only in play mode, in
 * Start, and is undone in OnDestroy.
 */
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    /// <summary>
    /// Simple toggle where changing value changes a value on a binding
    /// </summary>
    public class VelletraToggle : Toggle
    {
        public MenuBindingsAttachment SrcBindings;
        public string ValueSetting;
        public bool Inverse;

        [Space]
        public bool AllowAutomaticFocusFromTabbing = true;

        protected override void Start()
        {
            base.Start();

            if (!UnityEngine.Application.isPlaying) return;
            onValueChanged.AddListener(ValueChanged);

            if (!SrcBindings.changeableBools.ContainsKey(ValueSetting))
            {
                throw new System.Collections.Generic.KeyNotFoundException($"Could not find key {ValueSetting} in {SrcBindings}'s changeableBools");
            }

            SrcBindings.changeableBools[ValueSetting].ChangedEvent += OnChangedEvent;
            // Pushes the current value into the toggle immediately; the old value argument is
            // unused.
            OnChangedEvent(SrcBindings.changeableBools[ValueSetting].Value, default);
        }

        /// <summary>
        /// On remote value change, update our state
        /// </summary>
        private void OnChangedEvent(bool newvalue, bool oldvalue)
        {
            // Toggle raises onValueChanged only when isOn actually changes, and the ValueChanged
            // that follows writes back the value the setting already holds.
            isOn = newvalue;
        }

        /// <summary>
        /// Local value change, update remote properties
        /// </summary>
        private void ValueChanged(bool newVal)
        {
            SrcBindings.changeableBools[ValueSetting].Value = newVal;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Matches the play-mode guard in Start, so nothing is removed that was never added.
            if (!UnityEngine.Application.isPlaying) return;
            onValueChanged.RemoveListener(ValueChanged);
            SrcBindings.changeableBools[ValueSetting].ChangedEvent -= OnChangedEvent;
        }
    }
}
