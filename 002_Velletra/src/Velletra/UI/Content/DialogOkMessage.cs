/*
 * Shows a message with a single button. Each Setup overload sets the title, message and button
 * text and wires the button. When timeout is positive, it also starts a coroutine that closes the
 * dialog after that many seconds. In the third overload, the button closes the dialog and then
 * runs the given action.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogOkMessage : MenuBindingsAttachment, IDialog
    {
        [SerializeField] VelletraButton cancelButton;
        
        Action onCloseDialog;

        public void Setup(string title, string message, float timeout = 0)
        {
            strings["Title"] = new Setting<string>(title);
            strings["Message"] = new Setting<string>(message);
            strings["ButtonText"] = new Setting<string>("Done");
            cancelButton.onClick.AddListener(CloseMenu);
            // Detaches the close listener when this component is destroyed.
            DisposableDestructionHelpers.ExecOnDestroy(this, () => cancelButton.onClick.RemoveListener(CloseMenu));
            // A timeout of 0 or less means the dialog stays open until the button is used.
            if (timeout > 0)
            {
                StartCoroutine(Routine(timeout));
            }

            DisposableDestructionHelpers.ExecOnDestroy(this, () => cancelButton.onClick.AddListener(CloseMenu));
        }
        
        public void Setup(string title, string message, string button, float timeout = 0)
        {
            strings["Title"] = new Setting<string>(title);
            strings["Message"] = new Setting<string>(message);
            strings["ButtonText"] = new Setting<string>(button);
            cancelButton.onClick.AddListener(CloseMenu);

            if (timeout > 0)
            {
                StartCoroutine(Routine(timeout));
            }

            DisposableDestructionHelpers.ExecOnDestroy(this, () => cancelButton.onClick.AddListener(CloseMenu));
        }

        public void Setup(string title, string message, string button, Action action = null, float timeout = 0)
        {
            strings["Title"] = new Setting<string>(title);
            strings["Message"] = new Setting<string>(message);
            strings["ButtonText"] = new Setting<string>(button);
            cancelButton.onClick.AddListener(() =>
            {
                onCloseDialog?.Invoke();
                action?.Invoke();
            });

            if (timeout > 0)
            {
                StartCoroutine(Routine(timeout));
            }

            DisposableDestructionHelpers.ExecOnDestroy(this, () => cancelButton.onClick.AddListener(CloseMenu));
        }

        /// <summary>
        /// Adds each frame's scaled delta time until the total reaches time, then closes. For
        /// example, with time 2 at 60 frames per second it closes after about 120 frames. It is
        /// started on this component, so it stops if the dialog is destroyed first.
        /// </summary>
        System.Collections.IEnumerator Routine(float time)
        {
            float curr = 0;
            while (curr < time)
            {
                curr += Time.deltaTime;
                yield return null;
            }

            onCloseDialog?.Invoke();
        }

        void CloseMenu()
        {
            onCloseDialog?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
