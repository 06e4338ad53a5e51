/*
 * Offers the link given to Setup. FollowLink opens it through SessionActions and then closes the
 * dialog, while Cancel only closes.
 */
using System;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogMfaSetup : MenuBindingsAttachment, IDialog
    {
        string link;
        Action onCloseDialog;

        public void Setup(string link)
        {
            this.link = link;
        }

        public void FollowLink(VelletraPointerEvent cpe)
        {
            SessionActions.OpenUrl(link);
            onCloseDialog?.Invoke();
        }

        public void Cancel(VelletraPointerEvent cpe)
        {
            onCloseDialog?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
