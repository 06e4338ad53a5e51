/*
 * Confirmation dialog: Setup stores both actions and the texts. Confirm and Decline run their
 * action and then close; Cancel closes without running either. The title row is hidden when the
 * title is null, empty or whitespace.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogYesOrNo : MenuBindingsAttachment, IDialog
    {
        private Action confirmAction;
        private Action declineAction;
        
        private Action onCloseDialog;
        
        public void Setup(string title, string message, string confirmText, string declineText, Action onConfirm, Action onDecline = null)
        {
            confirmAction = onConfirm;
            // onDecline defaults to null, in which case Decline only closes the dialog.
            declineAction = onDecline;
            
            bools["TitleVisible"] = new Setting<bool>(!string.IsNullOrWhiteSpace(title));
            
            strings["Title"] = new Setting<string>(title);
            strings["Message"] = new Setting<string>(message);
            
            strings["ConfirmText"] = new Setting<string>(confirmText);
            strings["DeclineText"] = new Setting<string>(declineText);
        }
        
        public void Confirm(VelletraPointerEvent cpe)
        {
            confirmAction?.Invoke();
            onCloseDialog?.Invoke();
        }

        public void Decline(VelletraPointerEvent cpe)
        {
            declineAction?.Invoke();
            onCloseDialog?.Invoke();
        }

        public void Cancel(VelletraPointerEvent cpe) => onCloseDialog?.Invoke();


        public void DialogSetup(Action closeDialog) => onCloseDialog = closeDialog;
    }
}
