/*
 * Asks for a property path. Setup binds the input text to a setting and focuses the field. Submit
 * is called by the button or by the Return key, which Update polls; it closes the dialog and hands
 * the entered text to the callback.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
    public class DialogPropertyPathSearch : MenuBindingsAttachment, IDialog
    {
        [SerializeField] VelletraInputField inputField;
        readonly Setting<string> propertyPath = new Setting<string>();

        Action<string> onPathEntered;
        Action closeDialog;
        
        public void Setup(Action<string> onPathEntered)
        {
            this.onPathEntered = onPathEntered;
            changeableStrings["PropertyPath"] = propertyPath;
            EventSystem.current.SetSelectedGameObject(inputField.gameObject);
        }
        
        void Update()
        {
            // Checked every frame, even before Setup has run; Submit copes with a missing
            // callback.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                Submit();
            }
        }

        public void Submit()
        {
            closeDialog?.Invoke();
            onPathEntered?.Invoke(propertyPath.Value);
        }

        public void DialogSetup(Action closeDialog)
        {
            this.closeDialog = closeDialog;
        }
    }
}
