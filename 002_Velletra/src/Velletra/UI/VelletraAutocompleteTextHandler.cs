/*
 * Connects a TMP input field to one of two shared autocomplete dropdown singletons, the screen one
 * or the spatial one, chosen once from the enclosing Canvas's render mode. Start resolves the
 * suggestion function and subscribes to the field's select, deselect and value-changed events.
 * From then on, every focus and every edit runs ShowAutocomplete, which asks the function for
 * options, rebuilds the dropdown at this field's rect and keeps the returned bindings. Update acts
 * only while those bindings are alive and open: it closes the dropdown when selection moves
 * elsewhere, and while the field is selected it forwards arrow, Return and Tab presses. OnDestroy
 * closes a dropdown that is still alive.
 */
using System;
using System.Collections.Generic;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI
{
    /// <summary>
    /// Offers text suggestions for the input field it sits on: on focus and on each keystroke it asks
    /// the bindings' autocomplete function (looked up by key) and shows the results in the text
    /// autocomplete dropdown; arrow keys move through them and Return or Tab picks one. The text
    /// counterpart of <see cref="VelletraAutocompleteUserHandler"/>.
    /// </summary>
    [RequireComponent(typeof(TMP_InputField))]
    public class VelletraAutocompleteTextHandler : MonoBehaviour
    {
        public MenuBindingsAttachment SrcBindings;
        public string AutocompleteSetting;

        private TMP_InputField inputField;
        private Func<string, List<AutocompleteOption>> autocompleteFunc;
        private AutoCompleteDropdownBindings dropdownBindings;
        private bool isScreen;
        private bool selected;

        private void Start()
        {
            // On a failed lookup, Start throws before any listener is added, so ShowAutocomplete
            // can never run with the null delegate that TryGetValue leaves behind.
            if (!SrcBindings.autocompleteFuncs.TryGetValue(AutocompleteSetting, out autocompleteFunc))
                throw new KeyNotFoundException($"Could not find key {AutocompleteSetting} in {SrcBindings}'s autocompleteFuncs (on object {name})");

            inputField = GetComponent<TMP_InputField>();
            // Any render mode other than WorldSpace (overlay or camera) counts as screen, and the
            // choice is kept for the field's whole lifetime.
            isScreen = gameObject.GetComponentInAllParents<Canvas>().renderMode != RenderMode.WorldSpace;
            inputField.onSelect.AddListener(OnSelect);
            inputField.onDeselect.AddListener(OnDeselect);
            inputField.onValueChanged.AddListener(ShowAutocomplete);
        }

        private void Update()
        {
            // dropdownBindings stays null until ShowAutocomplete first runs, and the dropdown may
            // have been destroyed or closed since, so nothing is polled in those cases.
            if (dropdownBindings.NullOrDestroyed() || !dropdownBindings.IsOpen)
                return;

            // Selecting anything but this field or the dropdown's own entries closes the dropdown.
            var current = EventSystem.current.currentSelectedGameObject;
            var inDropdown = isScreen ? ScreenUi_AutocompleteDropdown.Instance.IsChildOfAutocompleteMenu(current) : SpatialUi_AutocompleteDropdown.Instance.IsChildOfAutocompleteMenu(current);
            if (current != gameObject && !inDropdown)
            {
                dropdownBindings.CloseAutocompleteDropdown();
                return;
            }

            // selected is kept by OnSelect and OnDeselect, so keys are forwarded only while the
            // field itself has focus, not while a dropdown entry does.
            if (!selected)
                return;
            if (Input.GetKeyDown(KeyCode.DownArrow))
                dropdownBindings.HandleArrowDown();
            if (Input.GetKeyDown(KeyCode.UpArrow))
                dropdownBindings.HandleArrowUp();
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Tab))
                dropdownBindings.HandleReturn();
        }

        private void OnDestroy()
        {
            // Skips bindings that are null or whose object is already destroyed, which can happen
            // during scene teardown.
            if (!dropdownBindings.NullOrDestroyed())
                dropdownBindings.CloseAutocompleteDropdown();
        }

        private void OnSelect(string text)
        {
            selected = true;
            // Suggestions appear on focus, before any keystroke; an empty field shows whatever
            // autocompleteFunc returns for the empty string.
            ShowAutocomplete(text);
        }

        private void OnDeselect(string text)
        {
            selected = false;
        }

        /// <summary>
        /// Runs on focus and on every value change, rebuilding the dropdown each time. The bindings
        /// are read back after CreateTextDropdown, so Update and OnDestroy act on the dropdown this
        /// call built.
        /// </summary>
        private void ShowAutocomplete(string text)
        {
            var options = autocompleteFunc(text);
            // The explicit cast throws InvalidCastException if this object's transform is not a
            // RectTransform.
            var target = (RectTransform)transform;
            if (isScreen)
            {
                ScreenUi_AutocompleteDropdown.Instance.CreateTextDropdown(target, options, inputField);
                dropdownBindings = ScreenUi_AutocompleteDropdown.Instance.AutocompleteTextDropdownBindings;
            }
            else
            {
                // Unlike the screen variant, the spatial dropdown also receives the field's world
                // Euler angles.
                SpatialUi_AutocompleteDropdown.Instance.CreateTextDropdown(target, transform.eulerAngles, options, inputField);
                dropdownBindings = SpatialUi_AutocompleteDropdown.Instance.AutocompleteTextDropdownBindings;
            }
        }
    }
}
