/*
 * Binds a text input's focus and emptiness as menu flags, with IsActive true while it is selected
 * or holds text.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Widgets
{
    public class InputFieldBindings : MenuBindingsAttachment
    {
        [SerializeField]
        VelletraInputField inputField;

        private void Awake()
        {
            var selected = new Setting<bool>(false);
            var hasText = new Setting<bool>(false);
            bools["Selected"] = selected;
            bools["HasText"] = hasText;
            bools["IsActive"] = HelperFunctions.OrSetting(hasText, selected); 

            // With no inputField assigned the null-conditional skips all three listeners, so the
            // flags stay false.
            inputField?.onValueChanged.AddListener((s) => { hasText.Value = s.Length > 0; });
            inputField?.onSelect.AddListener((s) => { selected.Value = true; });
            inputField?.onDeselect.AddListener((s) => { selected.Value = false;});

        }
    }
}
