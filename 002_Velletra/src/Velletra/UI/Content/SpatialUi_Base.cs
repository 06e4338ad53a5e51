/*
 * Sets up spatial-mode menus: a lobby menu is created once at construction. A menu manager and HUD
 * under the camera rig are torn down and rebuilt on every session state change. Entering the
 * logged-in state may also start an asynchronous check that, on tethered VR setups, waits for the
 * version number and then can open the quick setup popup once per instance. CloseAllMenus
 * dismisses popups, alerts, dialogs and the context menu in one call.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Velletra.UI.Content
{
    /// <summary>
    /// This sets up the correct menu mode for spatial.
    /// </summary>
    public class SpatialUi_Base
    {
        /// <summary>
        /// Static, so it points at the manager created by the latest state change of whichever
        /// instance ran it.
        /// </summary>
        public static SpatialMenuManager MenuManager;
        /// <summary>
        /// Shared open flag handed to each new menu manager, so it survives rebuilds; it starts
        /// true.
        /// </summary>
        public static readonly Setting<bool> SpatialMenuOpen = new Setting<bool>(true);
        private readonly GameObject spatialMenuMangerPrefab;
        private readonly GameObject spatialHudPrefab;
        private GameObject spatialHud;
        private bool welcomeMenuOpenedOnce;

        public SpatialUi_Base()
        {
            var lobbyMenu = Object.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Lobby Menu - Spatial"));
            GameObjectGrouper.AddCanvasToGroup(lobbyMenu, GameObjectGrouper.CanvasGroupEnum.SpatialCanvases);
            new LobbyUIManager().Setup(true, lobbyMenu.transform);

            spatialMenuMangerPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Spatial Menu Manager");
            spatialHudPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Spatial Rig Hud");
            
            var state = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState;
            state.ChangedEvent += StateOnChangedEvent; 
            // Invoked directly so the menu manager and HUD exist from the start, not only after
            // the first change.
            StateOnChangedEvent(state.Value, state.Value);
        }

        private void StateOnChangedEvent(SessionStateData.State state, SessionStateData.State oldValue)
        {
            // The old manager and HUD are removed on every change, whatever the new state, so only
            // one of each exists under the rig.
            if (MenuManager != null)
            {
                MenuManager.Dispose();
                Object.Destroy(MenuManager.gameObject);
            }
            if (spatialHud != null)
                Object.Destroy(spatialHud.gameObject);

            if (state == SessionStateData.State.LoggedIn)
                DoMaybeOpenWelcomeMenu();
            
            MenuManager = Object.Instantiate(spatialMenuMangerPrefab, Singletons.CameraRigTransform()).GetComponent<SpatialMenuManager>();
            spatialHud = Object.Instantiate(spatialHudPrefab, Singletons.CameraRigTransform());

            MenuManager.Setup(SpatialMenuOpen);
        }

        private async void DoMaybeOpenWelcomeMenu()
        {
            //  In VR don't open the menu until the version number is fetched
            if (!welcomeMenuOpenedOnce && IsTetheredVr())
            {
                // Waits until VersionNumberFetched becomes true; the once-flag is set only after
                // this wait.
                await Singletons.GlobalDataContainer().Get<SessionStateData>().VersionNumberFetched.AwaitPredicate(f => f);
                welcomeMenuOpenedOnce = true;

                // With dev feature reminders on, the app is treated as a first-time open, so the
                // welcome check passes.
                if (UserSettings.Instance.ShowDevFeatureReminders)
                    UserSettings.Instance.FirstTimeOpeningApp.Value = true;

                if (UserSettings.Instance.FirstTimeOpeningApp.Value || UserSettings.Instance.AlwaysOpenWelcomeScreen.Value)
                {
                    if (!Singletons.GlobalDataContainer().Get<SessionStateData>().InvalidVersionNumber.Value)
                    {
                        // The popup is created through the scheduler on the main thread, since the
                        // code after the await may not resume there; Phone and VR device types are
                        // excluded inside.
                        Singletons.Scheduler().ExecInMainThread(() =>
                        {
                            if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone && DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.VR)
                            {
                                SpatialUi_Popups.Popups.CreateSpatialPopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Quick Setup Menu"), false);    
                            }
                            
                        }, nameof(DoMaybeOpenWelcomeMenu));
                    }
                }
            }
        }

        private static bool IsTetheredVr() => DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatialVr;

        public static void CloseAllMenus()
        {
            SpatialUi_Popups.Popups.CloseAllPopups();
            SpatialUi_Alerts.Alerts.CloseAllAlerts();
            SpatialUi_Dialogs.Dialogs.CloseAllDialogs();
            SpatialUi_ContextMenus.ContextMenus.TryCloseContextMenu();
        }
    }
}
