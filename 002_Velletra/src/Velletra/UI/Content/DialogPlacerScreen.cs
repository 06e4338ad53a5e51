/*
 * Implements IDialogPlacer over the screen dialog list, forwarding every call to
 * ScreenUi_Dialogs.Dialogs; AddDialog always uses the MiddleCenter container and passes useScrim
 * and onCreate through unchanged.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogPlacerScreen : MonoBehaviour, IDialogPlacer
    {
        public bool DialogsOpen => ScreenUi_Dialogs.Dialogs.DialogsOpen;
        
        public void AddDialog(GameObject dialog, string id, bool useScrim = true, Action<GameObject> onCreate = null)
        {
            ScreenUi_Dialogs.Dialogs?.AddDialog(dialog, id, onCreate, CanvasContainers.ContainerEnum.MiddleCenter, useScrim);
        }

        public void RemoveDialogById(string id)
        {
            ScreenUi_Dialogs.Dialogs.CloseDialogById(id);
        }

        public void CloseAllDialogs()
        {
            ScreenUi_Dialogs.Dialogs.CloseAllDialogs();
        }
    }
}
