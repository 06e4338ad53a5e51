/*
 * Adapts IPopupPlacer to the screen-space popup stack by forwarding every call to the static
 * ScreenUi_Popups.Popups instance. That instance is set by the ScreenUi_Popups constructor, which
 * MenuInitializer runs only on devices with a screen, so these members need it to have run first.
 */
using System;
using UnityEngine;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    public class PopupPlacerScreen : MonoBehaviour, IPopupPlacer
    {
        public bool PopupsOpen => ScreenUi_Popups.Popups.PopupOpen();
        
        public IReadonlySetting<bool> StackedPopupsOpen => ScreenUi_Popups.Popups.StackedPopupsOpen;
        
        public void CreatePopup(GameObject popup, bool stacking = false, bool scrimClosesPopup = true, Action<GameObject> onCreate = null, Action<GameObject> onClose = null)
        {
            ScreenUi_Popups.Popups.CreatePopup(popup, stacking, scrimClosesPopup, onCreate, onClose);
        }

        public void CloseTopPopup()
        {
            ScreenUi_Popups.Popups.CloseTopPopup();
        }

        public void CloseAllPopups()
        {
            ScreenUi_Popups.Popups.CloseAllPopups();
        }

        public void TryClosingTopPopup()
        {
            ScreenUi_Popups.Popups.TryClosingTopPopup();
        }
    }
}
