/*
 * Drives a dropdown of user suggestions placed under a text field and exposes its state to menu
 * bindings. Awake maps each suggestion to a built element that watches one shared hovered index,
 * so only the entry whose Index equals that index reports itself hovered, and the dropdown counts
 * as showing while the mapped list is non-empty. ShowAutocompleteDropdown has to be called to fill
 * the list, store the selection callback and position the panel. Arrow and return handlers then
 * move the hovered index and select through that same callback, which clicks on entries also use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class AutoCompleteUsersDropdownBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Copied from the target field's width on each show so the dropdown can match it.
        /// </summary>
        private readonly ISetting<float> inputFieldWidth = new Setting<float>();
        private readonly NotifyList<AutocompleteUserOption> dropdownOptions = new NotifyList<AutocompleteUserOption>();
        /// <summary>
        /// Index of the keyboard-highlighted entry, shared by every entry's hovered flag and reset
        /// to 0 on each show.
        /// </summary>
        private readonly ISetting<int> hoveredDropdownElement = new Setting<int>(0);
        public readonly Setting<string> OptionalHeaderString = new Setting<string>();
        /// <summary>
        /// Callback from the latest ShowAutocompleteDropdown call; keyboard return and entry clicks
        /// both end here.
        /// </summary>
        private Action<INotifyDataUser> userSelected;
        private Canvas canvas;
        
        public void Awake()
        {
            canvas = GetComponentInParent<Canvas>();
            // Each suggestion becomes a DropdownOption carrying its user, a hovered flag bound to
            // its Index and the selection handler; the mapper is disposed on destroy.
            var mapper = new NotifyListTranslator<AutocompleteUserOption, DropdownOption>(dropdownOptions,
                (AutocompleteUserOption dropdownOption) => new DropdownOption(dropdownOption.User, OptionIsHoveredSelected(dropdownOption),
                    HandleAutocompleteSelection));

            var showingAutocomplete = mapper.Result.CountSetting.Translating(c => c > 0);

            elementLists["AutoCompleteOptions"] = mapper.Result;
            floats["InputFieldWidth"] = inputFieldWidth;
            bools["ShowingAutocomplete"] = showingAutocomplete;

            // Example: header text "Recent" with two options shows the header; an empty header or
            // an empty list hides it.
            bools["HasOptionalHeader"] = HelperFunctions.AndSetting(OptionalHeaderString.Translating(s => !string.IsNullOrEmpty(s)), showingAutocomplete);
            strings["OptionalHeaderTitle"] = OptionalHeaderString;
            
            this.ExecOnDestroy(() => mapper.Dispose());
        }

        public bool IsOpen => dropdownOptions.Count > 0;

        public void ShowAutocompleteDropdown(RectTransform targetRectTransform, List<AutocompleteUserOption> options, bool isSpatial, Action<INotifyDataUser> userSelected)
        {
            this.userSelected = userSelected;
            inputFieldWidth.Value = targetRectTransform.sizeDelta.x;
            dropdownOptions.Clear();


            // Half the target height, scaled into world units, moves the panel down from the
            // target's pivot; e.g. a 40-high field on a canvas scaled 0.01 moves it 0.2 down.
            // Spatial menus use this dropdown's canvas local scale, screen menus the target
            // canvas's scale factor.
            var yOffset = targetRectTransform.sizeDelta.y / 2;
            if (isSpatial)
            {
                transform.position = targetRectTransform.position + Vector3.down * yOffset * canvas.transform.localScale.x;
            }
            else
            {
                transform.position = targetRectTransform.position + Vector3.down * yOffset * targetRectTransform.GetComponentInParent<Canvas>().scaleFactor;
            }
            
            hoveredDropdownElement.Value = 0;

            // Index is written before adding so each entry's hovered flag matches its list
            // position, which HandleReturn relies on to pick the user.
            for (var i = 0; i < options.Count; i++)
            {
                options[i].Index = i;
                dropdownOptions.Add(options[i]);
            }
        }

        public void CloseAutocompleteDropdown()
        {
            dropdownOptions?.Clear();
        }

        /// <summary>
        /// Adapter handed to the element list; once the UI element is built it passes the user,
        /// hover flag and selection handler to the entry component.
        /// </summary>
        private class DropdownOption: IVelletraElement
        {
            private readonly INotifyDataUser user;
            private readonly IReadonlySetting<bool> hoveredByInputField;
            private readonly Action<INotifyDataUser> selectOption;

            public DropdownOption(INotifyDataUser user, IReadonlySetting<bool> hoveredByInputField, Action<INotifyDataUser> selectOption)
            {
                this.user = user;
                this.hoveredByInputField = hoveredByInputField;
                this.selectOption = selectOption;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<UserAutoCompleteEntry>().Setup(user, hoveredByInputField, selectOption);
            }
        }

        /// <summary>
        /// Example: with 3 options and index 2, the step to 3 clamps back to 2.
        /// </summary>
        public void HandleArrowDown()
        {
            //Don't scroll down if we're at the end of our list
            hoveredDropdownElement.Value = Mathf.Clamp(hoveredDropdownElement.Value + 1, 0,dropdownOptions.Count - 1);
        }
        
        public void HandleArrowUp()
        {
            hoveredDropdownElement.Value = Mathf.Clamp(hoveredDropdownElement.Value - 1, 0,dropdownOptions.Count - 1);
        }
        
        //If we have any options open we should have user's hovering over them
        private bool hoveringValidElement => dropdownOptions.Count > 0 && hoveredDropdownElement.Value < dropdownOptions.Count;
        /// <summary>
        /// Selects the user under the hovered index, and does nothing while the list is empty or
        /// the index is out of range.
        /// </summary>
        public void HandleReturn()
        {
            //If there is nothing to select, don't do anything
            if (!hoveringValidElement)
                return;
            
            HandleAutocompleteSelection(dropdownOptions[hoveredDropdownElement.Value].User);
        }

        private IReadonlySetting<bool> OptionIsHoveredSelected(AutocompleteUserOption autocompleteOption)
        {
            // Each call creates its own derived setting, so every entry tracks the shared index;
            // e.g. index 1 makes only the entry with Index 1 true.
            return hoveredDropdownElement.Translating(hoveredIndex => hoveredIndex == autocompleteOption.Index);
        }

        private void HandleAutocompleteSelection(INotifyDataUser selectedUser)
        {
            userSelected?.Invoke(selectedUser);
        }
    }
}
