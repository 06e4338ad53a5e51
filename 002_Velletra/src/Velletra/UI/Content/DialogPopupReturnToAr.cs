/*
 * Returns to AR mode. The button closes every popup of the event's context, sets the global AR
 * mode flag, puts the desktop pointer context back in its explicit mode and closes the dialog.
 */
using System;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogPopupReturnToAr : MenuBindingsAttachment, IDialog
    {
        Action onCloseDialog;

        public void ReturnToAr(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
            Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value = true;
            Singletons.DesktopScenePointerContext().Get<ModeController>().ReturnToExplicitMode();
            onCloseDialog?.Invoke();
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
