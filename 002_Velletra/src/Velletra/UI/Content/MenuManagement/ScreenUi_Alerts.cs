/*
 * Holds the alert menus for screen and spatial display, each reachable through a static Alerts
 * field set by the latest constructed instance. The screen version builds its own overlay canvas,
 * shows it only while the given visibility setting is true, and keeps at most one alert manager,
 * adding a safe-area resizer on phones and tablets. The spatial version closes other spatial menus
 * and replaces any open alert with a new instance handed to the shared menu manager.
 */
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.UI.Content.MenuManagement;

namespace Velletra.UI.Content
{
    public class ScreenUi_Alerts
    {
        public static ScreenUi_Alerts Alerts;
        private readonly Canvas canvas;
        private AlertManagerBindings current;
        private AlertManagerBindings managerPrefab;
        private readonly Transform uiContainer;

        public ScreenUi_Alerts(IReadonlySetting<bool> screenspaceMenusVisible)
        {
            Alerts = this;
            canvas = VelletraCanvasHelper.CreateScreenSpaceOverlayCanvas("Alerts Menu Canvas",VelletraCanvasHelper.MenuLevel.Alerts);
            managerPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Alert Manager Menu").GetComponent<AlertManagerBindings>();
            uiContainer = canvas.transform;

            screenspaceMenusVisible.ChangedEvent += (value, oldValue) => canvas.gameObject.SetActive(value);
        }

        public void OpenAlertMenu()
        {
            // Reuses an open manager; after Destroy, Unity's null check on current turns true, so
            // a later open creates a fresh one.
            if (current == null)
            {
                current = Object.Instantiate(managerPrefab, uiContainer).GetComponent<AlertManagerBindings>();
                
                if (DeviceInfo.Info.IsPhone || DeviceInfo.Info.IsTablet)
                {
                    current.gameObject.AddComponent<MobileCanvasSafeAreaResizer>();
                }
            }
        }

        public void CloseAllAlerts()
        {
            if(current != null) Object.Destroy(current.gameObject);
        }
    }
    
    public class SpatialUi_Alerts
    {
        public static SpatialUi_Alerts Alerts;
        private GameObject currentAlert;

        public SpatialUi_Alerts()
        {
            Alerts = this;
        }

        public void OpenAlertMenu()
        {
            SpatialUi_Base.CloseAllMenus();
            
            // Any older alert is destroyed first, so only one spatial alert exists.
            if (currentAlert != null)
            {
                Object.Destroy(currentAlert);
            }
            
            currentAlert = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Alert Manager Menu"));
            
            SpatialUi_Base.MenuManager.OpenMenu(currentAlert);
        }

        public void CloseAllAlerts()
        {
            SpatialUi_Base.MenuManager.CloseMenu(currentAlert);
            currentAlert = null;
        }
    }
}
