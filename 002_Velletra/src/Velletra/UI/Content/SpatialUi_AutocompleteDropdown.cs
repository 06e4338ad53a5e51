/*
 * Hosts spatial-mode autocomplete dropdowns on one world-space canvas shared by the text and user
 * dropdowns, keeping at most one of each. Each Create call destroys the previous dropdown of its
 * kind and instantiates a fresh prefab. It then moves the shared canvas onto the input field's own
 * canvas and only then lets the bindings show the options. Because the canvas is shared, opening
 * either dropdown also repositions the other.
 */
using System;
using System.Collections.Generic;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.UI.Content.MenuManagement;
using TMPro;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    /// <summary>
    /// This is autocomplete dropdown functionality for spatial (VR) mode
    /// </summary>
    public class SpatialUi_AutocompleteDropdown
    {
        /// <summary>
        /// Set to the most recently constructed instance.
        /// </summary>
        public static SpatialUi_AutocompleteDropdown Instance;
        private readonly Canvas canvas;
        private readonly GameObject textDropdownPrefab;
        private readonly GameObject userDropdownPrefab;

        public AutoCompleteDropdownBindings AutocompleteTextDropdownBindings { get; private set; }
        public AutoCompleteUsersDropdownBindings AutocompleteDropdownUserBindings { get; private set; }
        
        public SpatialUi_AutocompleteDropdown()
        {
            Instance = this;
            textDropdownPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Autocomplete Text Dropdown");
            userDropdownPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Autocomplete User Dropdown");

            canvas = VelletraCanvasHelper.CreateSpatialCanvas("Spatial Autocomplete Canvas", VelletraCanvasHelper.MenuLevel.Tooltip, 0.001f);
        }

        public void CreateTextDropdown(RectTransform targetRectTransform, Vector3 inputWorldRot, List<AutocompleteOption> options, TMP_InputField inputField)
        {
            if (AutocompleteTextDropdownBindings != null)
            {
                UnityEngine.Object.Destroy(AutocompleteTextDropdownBindings.gameObject);
                AutocompleteTextDropdownBindings = null;
            }

            var obj = UnityEngine.Object.Instantiate(textDropdownPrefab, canvas.transform);
            AutocompleteTextDropdownBindings = obj.GetComponent<AutoCompleteDropdownBindings>();
            
            // Positioning comes before ShowAutocompleteDropdown, so the bindings lay out the
            // dropdown on a canvas already aligned with the input.
            SetPosition(inputWorldRot, targetRectTransform);

            AutocompleteTextDropdownBindings.ShowAutocompleteDropdown(targetRectTransform, options, inputField, true);
        }

        public void CreateUsersDropdown(RectTransform targetRectTransform, Vector3 inputWorldRot, List<AutocompleteUserOption> options, VelletraInputField inputField, Action<INotifyDataUser> userSelected)
        {
            if (AutocompleteDropdownUserBindings != null)
            {
                UnityEngine.Object.Destroy(AutocompleteDropdownUserBindings.gameObject);
                AutocompleteDropdownUserBindings = null;
            }

            var obj = UnityEngine.Object.Instantiate(userDropdownPrefab, canvas.transform);
            AutocompleteDropdownUserBindings = obj.GetComponent<AutoCompleteUsersDropdownBindings>();

            SetPosition(inputWorldRot, targetRectTransform);

            AutocompleteDropdownUserBindings.ShowAutocompleteDropdown(targetRectTransform, options, true, userSelected);
        }

        /// <summary>
        /// Copies the local scale and world position of the nearest Canvas at or above the input
        /// field, and applies the caller's Euler angles instead of that canvas's rotation. The
        /// GetComponentInParent result is dereferenced, so the field must sit under a Canvas.
        /// </summary>
        private void SetPosition(Vector3 inputWorldRot, Component inputField)
        {
            var inputRect = inputField.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
            var inputScale = inputField.GetComponentInParent<Canvas>().transform.localScale;
            canvas.transform.localScale = inputScale;

            canvas.transform.position = inputRect.transform.position;
            canvas.transform.eulerAngles = inputWorldRot;
        }

        public bool IsChildOfAutocompleteMenu(GameObject ob)
        {
            if (ob == null)
                return false;

            // The deep-child test counts any nested element of either dropdown as part of the
            // menu.
            return Velletra.EngineConnector.HelperFunctions.IsDeepChildOf(ob, canvas.transform.gameObject);
        }
    }
}
