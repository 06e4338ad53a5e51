/*
 * Asks whether to throw away unsaved changes and shows the title and message given to Setup. Each
 * button first closes the dialog and then runs the matching callback from Setup; a null callback
 * is skipped.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogDiscardUnsavedChanges : MenuBindingsAttachment, IDialog
    {
        Action onCancelAction;
        Action discardAction;
        Action onCloseDialog;

        public void Setup(Action onCancel, Action onDiscard, string title, string message)
        {
            strings["Title"] = new Setting<string>(title);
            strings["Message"] = new Setting<string>(message);

            onCancelAction = onCancel;
            discardAction = onDiscard;
        }

        /// <summary>
        /// The dialog is asked to close first, so the callback runs after the close request.
        /// </summary>
        public void Discard(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
            discardAction?.Invoke();
        }

        public void Cancel(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
            onCancelAction?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
