/*
 * Drives a single key of the spatial keyboard. The key's label follows the parent keyboard's shift
 * state, and a press sends the key's events to the selected input field, then lets the keyboard
 * clear a one-character shift.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
    public class SpatialKeyboardButton : MenuBindingsAttachment
    {
        [SerializeField] public KeyData keyData;

        private IReadonlySetting<bool> shifted;

        private void Start()
        {
            // Runs in Start so that the parent keyboard's Awake has already created ShiftOn. The
            // key must sit under a SpatialKeyboardBindings.
            shifted = base.gameObject.GetComponentInAllParents<SpatialKeyboardBindings>().ShiftOn;

            shifted.Bind(ShiftedOnChangedEvent).DisposeOnDestroy(this);
        }

        private void ShiftedOnChangedEvent(bool sh)
        {
            if (keyData.VisuallyRespondsToShift())
                GetComponentInChildren<TMPro.TMP_Text>().text = keyData.GetShiftedText(sh);
        }

        public void ExecuteKeyEvent()
        {
            var cav = EventSystem.current.currentSelectedGameObject?.GetComponent<VelletraInputField>();

            if (cav)
            {
                // Each event goes to the field first. Return submits unless the field uses
                // MultiLineNewline, and with shift active in a MultiLineSubmit field it does not
                // submit, so that combination only inserts the event.
                foreach (var evt in keyData.GetEvent(shifted.Value))
                {
                    cav.ProcessEvent(evt);
                    
                    if(evt.keyCode == KeyCode.Return 
                        && cav.lineType != TMPro.TMP_InputField.LineType.MultiLineNewline)
                    {
                        if(!(shifted.Value && cav.lineType == TMPro.TMP_InputField.LineType.MultiLineSubmit))
                            cav.OnSubmit(new BaseEventData(EventSystem.current));
                    }
                }

                cav.ForceLabelUpdate();
            }
            
            // Runs even when no input field is selected, so a press still ends a one-character
            // shift.
            gameObject.GetComponentInAllParents<SpatialKeyboardBindings>().UpdateShiftFromCharHit();
        }
    }
}
