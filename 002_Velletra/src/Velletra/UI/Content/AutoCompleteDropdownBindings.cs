/*
 * Shown suggestions live in a notify list that a translator maps into the dropdown entries bound
 * as "AutoCompleteOptions", and its count drives "ShowingAutocomplete", so the dropdown is visible
 * while the list is non-empty. ShowAutocompleteDropdown fills the list and places the dropdown
 * under the field. The arrow keys move a hovered index that each entry compares with its own
 * Index. Return or a click on an entry writes the option's Value into the remembered field and
 * then clears the list, which hides the dropdown.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Lists text suggestions under an input field with arrow-key hover; Return or a click puts
    /// the picked value into the field. The text counterpart of AutoCompleteUsersDropdownBindings.
    /// </summary>
    public class AutoCompleteDropdownBindings : MenuBindingsAttachment
    {
        private readonly ISetting<float> inputFieldWidth = new Setting<float>();
        private readonly NotifyList<AutocompleteOption> dropdownOptions = new NotifyList<AutocompleteOption>();
        /// <summary>
        /// Position of the hovered entry in dropdownOptions; every ShowAutocompleteDropdown resets
        /// it to 0, the first entry.
        /// </summary>
        private readonly ISetting<int> hoveredDropdownElement = new Setting<int>(0);
        private TMP_InputField inputField;
        private Canvas canvas;

        public void Awake()
        {
            canvas = GetComponentInParent<Canvas>();
            // Each added option becomes one DropdownOption whose hover setting follows
            // hoveredDropdownElement; the mapper is disposed when this object is destroyed.
            var mapper = new NotifyListTranslator<AutocompleteOption, DropdownOption>(dropdownOptions,
                option => new DropdownOption(option, OptionIsHovered(option), HandleAutocompleteSelection));

            elementLists["AutoCompleteOptions"] = mapper.Result;
            floats["InputFieldWidth"] = inputFieldWidth;
            // True once the mapped list holds at least one entry.
            bools["ShowingAutocomplete"] = mapper.Result.CountSetting.Translating(c => c > 0);

            this.ExecOnDestroy(() => mapper.Dispose());
        }

        public bool IsOpen => dropdownOptions.Count > 0;

        /// <summary>
        /// Shows options below the target field, replacing any shown before.
        /// </summary>
        public void ShowAutocompleteDropdown(RectTransform targetRectTransform, List<AutocompleteOption> options, TMP_InputField field, bool isSpatial)
        {
            inputField = field;
            inputFieldWidth.Value = targetRectTransform.sizeDelta.x;
            dropdownOptions.Clear();

            // The list starts at the field's bottom edge, in world units on a spatial canvas and
            // scaled by the canvas scale factor on screen.
            var yOffset = targetRectTransform.sizeDelta.y / 2;
            // With a field height of 40 on a spatial canvas scaled by 0.001, the list moves 20 ×
            // 0.001 = 0.02 units down; on a screen canvas with scale factor 2 it moves 40 pixels
            // down.
            var scale = isSpatial
                ? (canvas != null ? canvas.transform.localScale.x : 1f)
                : (targetRectTransform.GetComponentInParent<Canvas>()?.scaleFactor ?? 1f);
            transform.position = targetRectTransform.position + Vector3.down * yOffset * scale;

            hoveredDropdownElement.Value = 0;
            for (var i = 0; i < options.Count; i++)
            {
                // Index must equal the list position, because OptionIsHovered compares it with the
                // hovered index.
                options[i].Index = i;
                dropdownOptions.Add(options[i]);
            }
        }

        public void CloseAutocompleteDropdown()
        {
            dropdownOptions.Clear();
        }

        public void HandleArrowDown()
        {
            // Clamped to the last entry: with three options, the index stays at 2.
            hoveredDropdownElement.Value = Mathf.Clamp(hoveredDropdownElement.Value + 1, 0, dropdownOptions.Count - 1);
        }

        public void HandleArrowUp()
        {
            // Clamped to the first entry, so the index stays at 0.
            hoveredDropdownElement.Value = Mathf.Clamp(hoveredDropdownElement.Value - 1, 0, dropdownOptions.Count - 1);
        }

        public void HandleReturn()
        {
            // Guards against an empty list and against an index left over from a longer list.
            if (dropdownOptions.Count == 0 || hoveredDropdownElement.Value >= dropdownOptions.Count)
                return;
            HandleAutocompleteSelection(dropdownOptions[hoveredDropdownElement.Value]);
        }

        private IReadonlySetting<bool> OptionIsHovered(AutocompleteOption option) =>
            hoveredDropdownElement.Translating(hovered => hovered == option.Index);

        private void HandleAutocompleteSelection(AutocompleteOption option)
        {
            if (inputField != null)
                inputField.text = option.Value;
            // Clearing the list empties the entries and turns ShowingAutocomplete off.
            CloseAutocompleteDropdown();
        }

        /// <summary>
        /// One list entry; the entry view shows the text, its hover state and picks the option
        /// when clicked.
        /// </summary>
        private class DropdownOption : IVelletraElement
        {
            private readonly AutocompleteOption option;
            private readonly IReadonlySetting<bool> hovered;
            private readonly System.Action<AutocompleteOption> select;

            public DropdownOption(AutocompleteOption option, IReadonlySetting<bool> hovered, System.Action<AutocompleteOption> select)
            {
                this.option = option;
                this.hovered = hovered;
                this.select = select;
            }

            public void ElementBuilt(GameObject element)
            {
                // Reuses an entry component already on the built element and adds one only when it
                // is absent.
                var entry = element.GetComponent<TextAutoCompleteEntry>() ?? element.AddComponent<TextAutoCompleteEntry>();
                entry.Setup(option, hovered, select);
            }
        }
    }
}
