/*
 * Shows a failure with a title and a message; the button text is taken from the secondary message.
 * Close only closes the dialog, while DoAction closes it and then runs the confirm callback given
 * to Setup.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogFailure : MenuBindingsAttachment, IDialog
    {
        Action onConfirm;

        Action closeDialog;
        
        public void Setup(string title, string primaryMessage, string secondaryMessage, Action onConfirm)
        {
            this.onConfirm = onConfirm;
            strings["Title"] = new Setting<string>(title);
            strings["Message"] = new Setting<string>(primaryMessage);
            strings["ButtonText"] = new Setting<string>(secondaryMessage);
        }

        public void Close()
        {
            closeDialog?.Invoke();
        }

        /// <summary>
        /// Skips the callback without error when Setup was given null.
        /// </summary>
        public void DoAction()
        {
            closeDialog?.Invoke();
            onConfirm?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            this.closeDialog = closeDialog;
        }
    }
}
