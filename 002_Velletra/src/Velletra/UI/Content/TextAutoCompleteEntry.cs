using System;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    /// <summary>
    /// One entry of a text suggestion list: shows the suggestion and picks it when the entry's
    /// button calls SelectAutocompleteOption.
    /// </summary>
    public class TextAutoCompleteEntry : MenuBindingsAttachment
    {
        private AutocompleteOption option;
        private Action<AutocompleteOption> onSelectOption;

        public void Setup(AutocompleteOption option, IReadonlySetting<bool> hoveredByInputField, Action<AutocompleteOption> selectOption)
        {
            this.option = option;
            onSelectOption = selectOption;
            strings["OptionText"] = new Setting<string>(option.DisplayText);
            bools["AutocompleteOptionHovered"] = hoveredByInputField;
        }

        public void SelectAutocompleteOption()
        {
            if (option != null)
                onSelectOption?.Invoke(option);
        }
    }
}
