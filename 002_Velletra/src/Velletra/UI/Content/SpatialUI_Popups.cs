/*
 * Tracks spatial popups in a notifying list, with the top one last, and opens and closes them
 * through SpatialUi_Base.MenuManager under its HeroContainer. A stackable popup hides the others;
 * any other popup first closes all spatial menus. Closing the top removes it, drops entries
 * destroyed elsewhere and reactivates the new top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class SpatialUi_Popups
    {
        public static SpatialUi_Popups Popups;

        private readonly NotifyList<GameObject> popupsList;

        public IReadonlySetting<bool> StackedPopupsOpen =>
            popupsList.CountSetting.Translating(c => c > 1);

        public SpatialUi_Popups()
        {
            Popups = this;

            popupsList = new NotifyList<GameObject>();
        }

        public void CreateSpatialPopup(GameObject popupPrefab, bool stackable, Action<GameObject> onCreate = null,
            Action<GameObject> onClosed = null)
        {
            if (stackable)
                HideOtherPopups();
            else
                SpatialUi_Base.CloseAllMenus();

            var go = UnityEngine.Object.Instantiate(popupPrefab, SpatialUi_Base.MenuManager.HeroContainer);

            // onCreate runs before the popup is listed and opened, and onClosed is handed to the
            // menu manager rather than kept here.
            onCreate?.Invoke(go);
            popupsList.Add(go);           
            SpatialUi_Base.MenuManager.OpenMenu(go, onClosed);
        }

        public void CloseAllPopups()
        {
            foreach (var p in popupsList)
                SpatialUi_Base.MenuManager.CloseMenu(p);
            popupsList.Clear();
        }

        public void CloseTopPopup()
        {
            if (popupsList.Count == 0) return;
            SpatialUi_Base.MenuManager.CloseMenu(popupsList.Last());
            popupsList.Remove(popupsList.Last());
            // Walks a copy so entries can be removed inside the loop.
            foreach (var p in popupsList.ToList())
                if (p.NullOrDestroyed())
                    popupsList.Remove(p);
            if (popupsList.Count > 0)
                popupsList.Last().gameObject.SetActive(true);
        }

        private void HideOtherPopups()
        {
            foreach (var p in popupsList)
            {
                if (p.NullOrDestroyed()) continue;
                p.SetActive(false);
            }
        }
        
        public void TryClosingTopPopup()
        {
            if (popupsList.Count == 0) return;
            // Expects the top popup to carry a MenuBindingsAttachment, and asks it with a spatial
            // pointer context whether it may close.
            if (!popupsList.Last().GetComponent<MenuBindingsAttachment>().CanCloseFunc(Singletons.GetOneSpatialContext())) return;

            CloseTopPopup();
        }
    }
}
