/*
 * Offers three choices for unsaved changes: save and close, discard, or go back. Setup stores one
 * callback per choice. Each button handler closes the dialog before running its callback and skips
 * the callback when it is null.
 */
using System;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogDiscardUnsavedChangesWithSave : MenuBindingsAttachment, IDialog
    {
        Action discardAction;
        Action saveAndCloseAction;
        Action goBackAction;
        Action onCloseDialog;

        public void Setup(Action onDiscard, Action onSaveAndClose, Action onGoBack)
        {
            discardAction = onDiscard;
            saveAndCloseAction = onSaveAndClose;
            goBackAction = onGoBack;
        }

        /// <summary>
        /// Every handler closes before its action, so an action that opens another dialog does so
        /// after this one has been asked to close.
        /// </summary>
        public void SaveAndClose(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
            saveAndCloseAction?.Invoke();
        }

        public void Discard(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
            discardAction?.Invoke();
        }

        public void GoBack(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
            goBackAction?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
