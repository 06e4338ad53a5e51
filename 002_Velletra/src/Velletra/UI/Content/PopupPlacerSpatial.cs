/*
 * Adapts IPopupPlacer to the spatial popup stack held in SpatialUi_Popups.Popups, which
 * MenuInitializer creates only on devices with spatial support.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class PopupPlacerSpatial : MonoBehaviour, IPopupPlacer
    {
        /// <summary>
        /// Always reports no open popups, whatever the spatial stack holds.
        /// </summary>
        public bool PopupsOpen => false;
        public IReadonlySetting<bool> StackedPopupsOpen => SpatialUi_Popups.Popups.StackedPopupsOpen;

        public void CreatePopup(GameObject popup, bool stacking = false, bool scrimClosesPopup = true, Action<GameObject> onCreate = null, Action<GameObject> onClose = null)
        {
            // scrimClosesPopup is not passed on, since CreateSpatialPopup takes no such argument.
            SpatialUi_Popups.Popups.CreateSpatialPopup(popup, stacking, onCreate, onClose);
        }

        public void CloseTopPopup()
        {
            SpatialUi_Popups.Popups.CloseTopPopup();
        }

        public void CloseAllPopups()
        {
            SpatialUi_Popups.Popups.CloseAllPopups();
        }

        public void TryClosingTopPopup()
        {
            SpatialUi_Popups.Popups.TryClosingTopPopup();
        }
    }
}
