/*
 * Owns the screen-space overlay canvas that hosts autocomplete dropdowns, with at most one text
 * dropdown and one user dropdown alive at a time. Each Create call destroys the previous dropdown
 * of its kind and instantiates a fresh prefab under the container. It then hands the new dropdown
 * the target rect, options and input field so it can show itself. The canvas follows the
 * screenspace menu visibility setting, and IsChildOfAutocompleteMenu lets callers tell whether an
 * object belongs to these dropdowns.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.UI.Content.MenuManagement;
using TMPro;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    /// <summary>
    /// This is autocomplete dropdown functionality for screen-space mode
    /// </summary>
    public class ScreenUi_AutocompleteDropdown
    {
        /// <summary>
        /// Set to the most recently constructed instance.
        /// </summary>
        public static ScreenUi_AutocompleteDropdown Instance;
        private readonly Canvas canvas;
        private readonly GameObject textDropdownPrefab;
        private readonly GameObject userDropdownPrefab;
        private MenuBindingsAttachment current;

        /// <summary>
        /// False when neither dropdown has been created, since the null-conditional yields null and
        /// null == true is false.
        /// </summary>
        public bool AnyDropdownOpen => AutocompleteTextDropdownBindings?.IsOpen == true || AutocompleteDropdownUserBindings?.IsOpen == true;

        public AutoCompleteDropdownBindings AutocompleteTextDropdownBindings { get; private set; }
        public AutoCompleteUsersDropdownBindings AutocompleteDropdownUserBindings { get; private set; }
        private readonly Transform uiContainer;
        
        public ScreenUi_AutocompleteDropdown(IReadonlySetting<bool> screenspaceMenusVisible)
        {
            Instance = this;
            textDropdownPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Autocomplete Text Dropdown");
            userDropdownPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Autocomplete User Dropdown");

            canvas = VelletraCanvasHelper.CreateScreenSpaceOverlayCanvas("Autocomplete Dropdown Canvas", VelletraCanvasHelper.MenuLevel.Autocomplete);

            // On mobile the dropdowns go under the safe-area parent supplied by
            // MobileCanvasSafeAreaResizer, so they stay inside the device safe area; elsewhere
            // they go directly under the canvas.
            uiContainer = UnityEngine.Device.Application.isMobilePlatform 
                ? canvas.gameObject.AddComponent<MobileCanvasSafeAreaResizer>().TargetSafeAreaParent 
                : canvas.transform;
            screenspaceMenusVisible.ChangedEvent += MenusHiddenEvent;
        }

        public void CreateTextDropdown(RectTransform targetRectTransform, List<AutocompleteOption> options, TMP_InputField inputField)
        {
            if (AutocompleteTextDropdownBindings != null)
            {
                // Destroying the old dropdown before creating the new one keeps this property
                // pointing at the single live text dropdown.
                UnityEngine.Object.Destroy(AutocompleteTextDropdownBindings.gameObject);
                AutocompleteTextDropdownBindings = null;
            }

            var obj = UnityEngine.Object.Instantiate(textDropdownPrefab, uiContainer);
            AutocompleteTextDropdownBindings = obj.GetComponent<AutoCompleteDropdownBindings>();
            // Passes false here, where the spatial dropdown passes true for the same argument.
            AutocompleteTextDropdownBindings.ShowAutocompleteDropdown(targetRectTransform, options, inputField, false);
        }

        public void CreateUsersDropdown(RectTransform targetRectTransform, List<AutocompleteUserOption> options, VelletraInputField inputField, Action<INotifyDataUser> userSelected)
        {
            if (AutocompleteDropdownUserBindings != null)
            {
                UnityEngine.Object.Destroy(AutocompleteDropdownUserBindings.gameObject);
                AutocompleteDropdownUserBindings = null;
            }

            var obj = UnityEngine.Object.Instantiate(userDropdownPrefab, uiContainer);
            AutocompleteDropdownUserBindings = obj.GetComponent<AutoCompleteUsersDropdownBindings>();
            AutocompleteDropdownUserBindings.ShowAutocompleteDropdown(targetRectTransform, options, false, userSelected);
        }

        public bool IsChildOfAutocompleteMenu(GameObject ob)
        {
            if (ob.NullOrDestroyed() || canvas.NullOrDestroyed())
                return false;
            
            if (ob == null)
                return false;

            // The deep-child test means any nested element of a dropdown, such as an option row,
            // counts as part of the menu.
            return Velletra.EngineConnector.HelperFunctions.IsDeepChildOf(ob, canvas.gameObject);
        }

        private void MenusHiddenEvent(bool newValue, bool oldValue)
        {
            // Toggling the whole canvas hides or shows both dropdowns together without destroying
            // them, so their bindings stay assigned.
            canvas.gameObject.SetActive(newValue);
        }
    }
}
