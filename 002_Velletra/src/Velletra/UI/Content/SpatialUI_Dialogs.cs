/*
 * Keeps at most one spatial dialog open, tracked by id and opened and closed through
 * SpatialUi_Base.MenuManager. Adding a dialog first closes every other, so dict.Add cannot meet a
 * duplicate id. The dialog's own close request routes back to CloseDialogById, and onCreate runs
 * before the menu manager opens it.
 */
using System;
using System.Collections.Generic;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class SpatialUi_Dialogs
    {
        public static SpatialUi_Dialogs Dialogs;

        private Dictionary<string, GameObject> dict = new();

        public bool DialogsOpen => dict.Count > 0;

        public SpatialUi_Dialogs()
        {
            Dialogs = this;
        }

        public void AddSpatialDialog(GameObject dialogPrefab, string id, Action<GameObject> onCreate = null)
        {
            //close other dialogs before opening new one
            CloseAllDialogs();

            var dialog = UnityEngine.Object.Instantiate(dialogPrefab);
            
            dialog.GetComponent<IDialog>()?.DialogSetup(() =>
            {
                CloseDialogById(id);
            });
            
            dict.Add(id, dialog);

            onCreate?.Invoke(dialog);
            SpatialUi_Base.MenuManager.OpenDialog(dialog);
        }

        public void CloseDialogById(string id)
        {
            if (!dict.ContainsKey(id)) return;
            SpatialUi_Base.MenuManager.CloseMenu(dict[id]);
            dict.Remove(id);
        }

        public void CloseAllDialogs()
        {
            // Iterates a copy of the values, so the loop survives changes to dict made while menus
            // close.
            foreach (var d in new List<GameObject>(dict.Values))
            {
                SpatialUi_Base.MenuManager.CloseMenu(d);
            }

            dict.Clear();
        }
    }
}
