/*
 * Holds the state of an on-screen keyboard: a special-keys toggle, a three-state shift and a
 * multiline flag, exposed as bools to the menu bindings. Each key button reads ShiftOn. Awake
 * configures the keyboard once from the currently selected input field: password, email and number
 * fields start with shift off, and the field's multiline setting is copied. ProgressShift cycles
 * the shift state, and UpdateShiftFromCharHit ends a one-character shift after a key press.
 */
using Velletra.Base.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
    public class SpatialKeyboardBindings : MenuBindingsAttachment
    {
        private ISetting<bool> showSpecialKeys = new Setting<bool>(false);
        /// <summary>
        /// Starts in one-character shift, which the first key press clears through
        /// UpdateShiftFromCharHit.
        /// </summary>
        private ISetting<ShiftState> shiftState = new Setting<ShiftState>(ShiftState.ShiftOneChar);
        public IReadonlySetting<bool> ShiftOn;

        private void Awake()
        {
            // True for both the one-character and the locked shift, and this is what key buttons
            // use to pick shifted output. It is created in Awake so that
            // SpatialKeyboardButton.Start can read it.
            ShiftOn = shiftState.Translating(ss => ss == ShiftState.ShiftOneChar || ss == ShiftState.ShiftOn);

            bools["ShowSpecialKeys"] = showSpecialKeys;
            bools["ShiftOn"] = shiftState.Translating(ss => ss == ShiftState.ShiftOn);
            bools["ShiftOneChar"] = shiftState.Translating(ss => ss == ShiftState.ShiftOneChar);
            bools["ShiftOff"] = shiftState.Translating(ss => ss == ShiftState.ShiftOff);

            var isMultiLine = new Setting<bool>(false);

            bools["IsMultiline"] = isMultiLine;

            // Read only once here, so a later change of selection does not update the shift or
            // multiline state. With no selected VelletraInputField, Awake returns and the defaults
            // stay: one-character shift, single-line.
            var currentlySelected = EventSystem.current.currentSelectedGameObject?.GetComponent<VelletraInputField>();
            
            if (!currentlySelected) return;

            if (currentlySelected.contentType 
                == TMP_InputField.ContentType.Password
                || currentlySelected.contentType
                == TMP_InputField.ContentType.EmailAddress
                || currentlySelected.contentType
                == TMP_InputField.ContentType.DecimalNumber
                || currentlySelected.contentType
                == TMP_InputField.ContentType.IntegerNumber)

                shiftState.Value = ShiftState.ShiftOff;

            isMultiLine.Value = currentlySelected.multiLine;
        }

        public void ToggleSpecialKeys()
        {
            showSpecialKeys.Value = !showSpecialKeys.Value;
        }
        
        /// <summary>
        /// Cycles Off to OneChar to On and back to Off.
        /// </summary>
        public void ProgressShift()
        {
            if (shiftState.Value == ShiftState.ShiftOff)
            {
                shiftState.Value = ShiftState.ShiftOneChar;
            }
            else if (shiftState.Value == ShiftState.ShiftOneChar)
            {
                shiftState.Value = ShiftState.ShiftOn;
            }
            else if (shiftState.Value == ShiftState.ShiftOn)
            {
                shiftState.Value = ShiftState.ShiftOff;
            }
        }

        /// <summary>
        /// Consumes only the one-character shift; a locked ShiftOn stays on.
        /// </summary>
        public void UpdateShiftFromCharHit()
        {
            if (shiftState.Value == ShiftState.ShiftOneChar)
            {
                shiftState.Value = ShiftState.ShiftOff;
            }
        }

        public void CloseKeyboard()
        {
            // With the selection cleared, later key presses find no input field to send events to.
            EventSystem.current.SetSelectedGameObject(null);
        }
        
        private enum ShiftState
        {
            ShiftOff = 0,
            ShiftOneChar = 1,
            ShiftOn = 2
        }
    }
}
