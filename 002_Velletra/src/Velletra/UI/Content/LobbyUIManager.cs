/*
 * Keeps exactly one lobby menu open, derived from the session state and the invalid-version flag.
 * Setup binds a combined mode setting, and every mode change destroys the current menu and
 * instantiates the one for the new mode. The logged-in menu waits for the connected user before it
 * appears. Welcome popups may follow the home menu or a guest's room entry. Dispose releases the
 * binding.
 */
using System;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;

//Currently, our login menu and home menu and stuff are all on the same canvas
//This class handles switching which UI we have open at any point in time
namespace Velletra.UI.Content
{
    public class LobbyUIManager: IDisposable
    {
        /// <summary>
        /// Read when the instance is constructed, so the global session data must already exist at
        /// that point.
        /// </summary>
        private readonly IReadonlySetting<SessionStateData.State> state = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState;
        /// <summary>
        /// The one menu instance this manager owns. It is destroyed on every mode change.
        /// </summary>
        private GameObject currentOpen;
        private bool isVr;
        private Transform parent;

        private IDisposable stateDisp;

        public void Setup(bool isVr, Transform parent)
        {
            this.isVr = isVr;
            this.parent = parent;

            // The invalid version takes priority over any state. Otherwise Invalid maps to
            // Connecting, LoggedIn and InRoom map to themselves, and anything else maps to
            // LoggedOut. For example, InRoom with an invalid version gives InvalidVersionNumber.
            var newMode = new MultiTranslatingSetting<SessionStateData.State, bool, LobbyUIMode>(state,
                Singletons.GlobalDataContainer().Get<SessionStateData>().InvalidVersionNumber,
                (currState, invalid) =>
                    invalid ? LobbyUIMode.InvalidVersionNumber : 
                        currState == SessionStateData.State.Invalid ? LobbyUIMode.Connecting :
                        currState == SessionStateData.State.LoggedIn ? LobbyUIMode.LoggedIn :
                        currState == SessionStateData.State.InRoom ? LobbyUIMode.InRoom : LobbyUIMode.LoggedOut);

            stateDisp = newMode.Bind(SessionOrInvalidVersionChanged);
        }

        private void SessionOrInvalidVersionChanged(LobbyUIMode newValue, LobbyUIMode oldvalue)
        {
            if (currentOpen != null)
            {
                GameObject.Destroy(currentOpen);
            }

            switch (newValue)
            {
                case LobbyUIMode.InvalidVersionNumber:
                    currentOpen = GameObject.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Force Upgrade Menu"), parent);
                    break;
                case LobbyUIMode.Connecting:
                    // Phones and unknown devices put the connecting menu under the parent's parent
                    // instead of the given parent.
                    if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
                    {
                        currentOpen = GameObject.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Connecting Menu"), parent.parent);
                    }
                    else
                    {
                        currentOpen = GameObject.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Connecting Menu"), parent);
                    }

                    break;
                case LobbyUIMode.LoggedIn:
                    //Wait till we have our user we're connected as. Then we startup.
                    HelperFunctions.RunWhenTrue(() =>
                    {
                        var cid = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id;

                        // The callback is delayed while the id is empty or still the "..." value.
                        return !string.IsNullOrEmpty(cid) && cid != "...";
                    }, () =>
                    {
                        Singletons.UnityLogger().NoteModeForLog("Home Menu");
                        // The home menu is created inside this delayed callback, so the VR layer
                        // is applied here too. The call at the end of the method runs before this
                        // menu exists.
                        currentOpen = GameObject.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Home Menu"), parent);
                        TryApplyVrLayer();
                        
                        DoMaybeOpenWelcomeMenu();
                    });
                    break;
                case LobbyUIMode.LoggedOut:
                    Singletons.UnityLogger().NoteModeForLog("Login Menu");
                    currentOpen = GameObject.Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Login Menu"), parent);
                    currentOpen.GetComponentInChildren<LoginMenuControllerBindings>().Setup(isVr);
                    break;
                case LobbyUIMode.InRoom:
                    var user = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value;
                    // In a room no menu is instantiated. Only guests may get the welcome popup.
                    if (user?.IsGuest ?? false)
                    {
                        WelcomeGuest();
                    }
                    break;
            }

            // Tab navigation is only registered for non-VR menus.
            if (currentOpen != null && !isVr)
            {
                Singletons.GlobalDataContainer().Get<TabbablesDataContainer>().TrackTabContainer(currentOpen);
            }

            TryApplyVrLayer();
        }

        private void TryApplyVrLayer()
        {
            if (currentOpen != null && isVr)
            {
                // In VR the whole menu hierarchy is moved to the NotInSpectator layer.
                currentOpen.SetLayerRecursive(Layers.NotInSpectator);
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or observe its exceptions. It does
        /// nothing on devices without a screen.
        /// </summary>
        private static async void DoMaybeOpenWelcomeMenu()
        {
            if (!DeviceInfo.Info.HasScreen)
            {
                return;
            }
        
            var menusData = Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();
        
            // Waits until the version number has been fetched, so the invalid-version check below
            // sees a settled value.
            await Singletons.GlobalDataContainer().Get<SessionStateData>().VersionNumberFetched.AwaitPredicate(f => f);

            // WelcomeMenuOpenedOnce limits the popup to one attempt per persistent menus data,
            // whatever happens afterwards.
            if (!menusData.WelcomeMenuOpenedOnce.Value)
            {
                menusData.WelcomeMenuOpenedOnce.Value = true;

                // With dev reminders on, the first-time flag is forced back on, so the welcome
                // menu opens again.
                if (UserSettings.Instance.ShowDevFeatureReminders)
                {
                    UserSettings.Instance.FirstTimeOpeningApp.Value = true; //re-enable for newer dev versions
                }

                if (UserSettings.Instance.FirstTimeOpeningApp.Value || UserSettings.Instance.AlwaysOpenWelcomeScreen.Value)
                {
                    if (!Singletons.GlobalDataContainer().Get<SessionStateData>().InvalidVersionNumber.Value)
                    {
                        // Clearing the first-time flag and creating the popup are scheduled onto
                        // the main thread.
                        Singletons.Scheduler().ExecInMainThread(() =>
                        {
                            UserSettings.Instance.FirstTimeOpeningApp.Value = false;
                        
                            if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone && DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Unknown)
                            {
                                ScreenUi_Popups.Popups.CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Quick Setup Menu"));
                            }
                        }, nameof(DoMaybeOpenWelcomeMenu));
                    }
                }
            }
        }
    
        /// <summary>
        /// Guests only get the Quick Setup popup when "always open welcome screen" is set, and the
        /// first-time flag alone does not trigger it. VR uses a spatial popup, while screens use a
        /// screen popup.
        /// </summary>
        private void WelcomeGuest()
        {
            if (UserSettings.Instance.AlwaysOpenWelcomeScreen.Value)
            {
                if (!Singletons.GlobalDataContainer().Get<SessionStateData>().InvalidVersionNumber.Value)
                {
                    Singletons.Scheduler().ExecInMainThread(() =>
                    {
                        UserSettings.Instance.FirstTimeOpeningApp.Value = false;
                    
                        if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone && DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Unknown)
                        {
                            if (isVr)
                            {
                                SpatialUi_Popups.Popups.CreateSpatialPopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Quick Setup Menu"), true);
                            }
                            else
                            {
                                ScreenUi_Popups.Popups.CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Quick Setup Menu"), true);
                            }
                        }
                    }, nameof(WelcomeGuest));
                }
            }
        }

        /// <summary>
        /// Values produced by the combined setting in Setup, one for each kind of lobby menu.
        /// </summary>
        private enum LobbyUIMode
        {
            InvalidVersionNumber,
            Connecting,
            LoggedIn,
            LoggedOut,
            InRoom
        }

        public void Dispose()
        {
            // Stops reacting to mode changes. The open menu itself is not destroyed here.
            stateDisp?.Dispose();
        }
    }
}
