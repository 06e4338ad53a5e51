/*
 * Drives a profile menu with a profile tab and an avatar tab, where the avatar is edited in one of
 * two views chosen by the user's saved avatar source. Dirty flags from the profile menu and both
 * avatar views combine into avatar, profile and whole-menu dirtiness. That dirtiness puts tab
 * switching and closing behind an unsaved-changes dialog that offers save or discard. Awake builds
 * the bindings from the connected user's avatar data, and Start then opens the avatar tab. Saving
 * pushes each dirty part to the server and clears the flags.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using Velletra.SystemProxy;
using UnityEngine;
using UnityEngine.Animations.Rigging;

namespace Velletra.UI.Content
{
    public class ProfileMenuControllerBindings : MenuBindingsAttachment
    {
        [SerializeField] private ProfileMenuBindings profileMenu;
        [SerializeField] private VelletraAvatarView cavView;
        [SerializeField] private RpmAvatarView rpmView;


        /// <summary>
        /// Which avatar view is active; every assignment picks either the AvatarGen or the
        /// ReadyPlayerMe source.
        /// </summary>
        private readonly Setting<AvatarSelectionDataLive.AvatarSelectionSourceEnum> currentSelectedAvatar =
            new Setting<AvatarSelectionDataLive.AvatarSelectionSourceEnum>();

        private readonly Setting<bool> profileDataTabOpen = new Setting<bool>(true);
        private readonly Setting<bool> avatarTabOpen      = new Setting<bool>();
        private readonly Setting<bool> updatedProfile     = new Setting<bool>();
        private          ISetting<bool> profileDirty;
        private          MultiWrappedSetting menuDirty;
        private          MultiWrappedSettingOr avatarDirty;
        private          IReadonlySetting<INotifyDataUser> localUser;
        private          AvatarDataLive liveAvatarData;
        /// <summary>
        /// Set once the user has answered the unsaved-changes dialog, so a later Close call returns
        /// true at once.
        /// </summary>
        private          bool actuallyClose = false;
        private ISetting<bool> hideProfile = new Setting<bool>(false);

        void Awake()
        {
            localUser = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser;
            liveAvatarData = localUser.Value?.AvatarData?.Value?.Clone() ?? new AvatarDataLive();

            bools["ProfileTabOpen"] = profileDataTabOpen;
            bools["AvatarTabOpen"]  = avatarTabOpen;

            profileDirty = profileMenu.Dirty;
            // Avatar dirtiness is true when either view is dirty, and menu dirtiness adds the
            // profile menu on top, so one edit anywhere marks the whole menu dirty.
            avatarDirty  = cavView.Dirty.OrSetting(rpmView.Dirty);
            menuDirty    = profileDirty.OrSetting(avatarDirty);

            strings["AvatarLabel"] = new Setting<string>("Velletra Avatar");

            bools["VelletraAvatarSelected"] = currentSelectedAvatar
                .Translating(a => a == AvatarSelectionDataLive.AvatarSelectionSourceEnum.AvatarGen);
            bools["RpmAvatarSelected"] = currentSelectedAvatar.Translating(a =>
                a == AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe);
            bools["MenuDirty"]    = menuDirty.Translating(b => b);
            bools["AvatarDirty"]  = avatarDirty.Translating(b => b);
            bools["ProfileDirty"] = profileDirty.Translating(b => b);

            // After SaveProfileChanges has run, the secondary button reads Done instead of Cancel.
            strings["SecondaryButtonText"] = updatedProfile.Translating(u => u ? "Done" : "Cancel");

            bools["RpmVisible"] = Singletons.NotifyController().Notify.CustomerInfo
                .Translating(ci => ci?.ReadyPlayerMeEnabled ?? false);

            

            // Any source other than AvatarGen selects ReadyPlayerMe, so a further enum value would
            // also land on the ReadyPlayerMe view.
            if (liveAvatarData.AvatarBody.AvatarSelectionSource == AvatarSelectionDataLive.AvatarSelectionSourceEnum.AvatarGen)
            {
                currentSelectedAvatar.Value = AvatarSelectionDataLive.AvatarSelectionSourceEnum.AvatarGen;
            }
            else
            {
                currentSelectedAvatar.Value = AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe;
            }
            
            // Registers Close as the close guard, so closing the menu can be refused while changes
            // are unsaved.
            CanCloseFunc = Close;

            bools["HideProfileMenu"] = hideProfile;
        }

        void Start()
        {
            avatarTabOpen.Value = true;
            hideProfile.Value = true;
            
            // Start has no real pointer event, so it builds one from the spatial context on VR
            // devices and from the desktop UI context otherwise, only to carry a context for any
            // dialog.
            var cpe = DeviceInfo.Info.HasSpatialVr
                ? new VelletraPointerEvent(Singletons.GetOneSpatialContext(), null, null)
                : new VelletraPointerEvent(Singletons.DesktopUIPointerContext(), null, null);
            OpenAvatarData(cpe);
        }

        void CreateUnsavedPopup(IContextAccessor c, Action closeAnyways, Action saveAndClose)
        {
            DialogHelper.Create.DiscardUnsavedChangesWithSave(c, "unsavedChanges", closeAnyways, saveAndClose,
                () => { });
        }

        /// <summary>
        /// Returns true to allow closing. When the menu is dirty it shows the dialog and returns
        /// false; either dialog choice sets actuallyClose before closing all popups.
        /// </summary>
        private bool Close(IContextAccessor c)
        {
            if (actuallyClose)
            {
                return true;
            }

            if (menuDirty.Value)
            {
                CreateUnsavedPopup(c, () =>
                {
                    actuallyClose = true;
                    c.Get<IPopupPlacer>().CloseAllPopups();
                }, () =>
                {
                    SaveChanges();
                    actuallyClose = true;
                    c.Get<IPopupPlacer>().CloseAllPopups();
                });

                return false;
            }

            return true;
        }

        public void OpenProfileData(VelletraPointerEvent cpe)
        {
            var context = cpe.Context;
            // Leaving the avatar tab with unsaved avatar edits asks first; saving goes through
            // SaveProfileChanges, which also saves a dirty profile and clears every dirty flag.
            if (avatarDirty.Value)
            {
                CreateUnsavedPopup(context, () => { OpenProfileMenu(); }, () =>
                {
                    SaveProfileChanges(cpe);
                    OpenProfileMenu();
                });
            }
            else
            {
                profileMenu.Setup();
                OpenProfileMenu();
            }
        }

        public void OpenAvatarData(VelletraPointerEvent cpe)
        {
            var context = cpe.Context;
            
            // Only profile edits are checked here, and the save choice stores the profile alone
            // before OpenAvatarMenu reloads the avatar from the user's data.
            if (profileDirty.Value)
            {
                CreateUnsavedPopup(context, () => { OpenAvatarMenu(); }, () =>
                {
                     profileMenu.SaveDataToServer();
                    OpenAvatarMenu();
                });
            }
            else
            {
                OpenAvatarMenu();
            }
        }

        public void SaveProfileChanges(VelletraPointerEvent cpe)
        {
            if (profileMenu.Dirty.Value)
            {
                profileMenu.SaveDataToServer();
            }

            // Only the view that matches the current selection is saved, so edits left in the
            // other view are dropped when the flags are cleared below.
            if (currentSelectedAvatar.Value == AvatarSelectionDataLive.AvatarSelectionSourceEnum.AvatarGen &&
                cavView.Dirty.Value)
            {
                cavView.SaveDataToServer();
            }

            if (currentSelectedAvatar.Value ==
                AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe && rpmView.Dirty.Value)
            {
                rpmView.SaveDataToServer();
            }

            // All dirty flags are cleared even when nothing was saved, and updatedProfile switches
            // the secondary button to Done.
            profileMenu.Dirty.Value = false;
            rpmView.Dirty.Value     = false;
            cavView.Dirty.Value     = false;
            updatedProfile.Value    = true;
        }

        public void SaveProfileChanges_Mobile(string profileName)
        {
            // Does nothing on other device types. On phones and tablets the named view, if any, is
            // saved, then the profile is saved, and the dirty flags are left as they were.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone ||
                DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Tablet)
            {
                if (profileName == "cavview" )
                {
                    cavView.SaveDataToServer();
                }
                else if (profileName == "rpmview")
                {
                    rpmView.SaveDataToServer();
                }
                
                profileMenu.SaveDataToServer();
                Debug.Log("All SAVING DONe");
            }
        }

        public void CloseMenuAndLogout(VelletraPointerEvent ev)
        {
            DialogHelper.Create.YesOrNo(ev.Context, "yesno", "",
                "Are you sure you want to logout?", "Yes", "No",
                () =>
                {
                    cavView.Teardown();
                    rpmView.Teardown();
                    profileMenu.Teardown();

                    // Clearing the flags makes menuDirty false, so Close no longer raises the
                    // unsaved-changes dialog for this menu.
                    profileDirty.Value = false;
                    cavView.Dirty.Value     = false;
                    rpmView.Dirty.Value = false;

                    SessionActions.ExitAndLogout();
                }, null);
        }

        public void SelectVelletraAvatar(VelletraPointerEvent cpe)
        {
            // Switching source tears down the other view and marks the new one dirty, so the
            // change of avatar source counts as unsaved until it is saved.
            rpmView.Teardown();
            currentSelectedAvatar.Value = AvatarSelectionDataLive.AvatarSelectionSourceEnum.AvatarGen;
            cavView.Setup();

            cavView.Dirty.Value = true;
        }

        public void SelectRpmAvatar(VelletraPointerEvent cpe)
        {
            cavView.Teardown();
            currentSelectedAvatar.Value = AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe;
            rpmView.Setup();

            rpmView.Dirty.Value = true;
        }

        void OpenProfileMenu()
        {
            rpmView.Dirty.Value         = false; // Not really, just reset the state to what server has
            cavView.Dirty.Value         = false;
            profileDataTabOpen.Value    = true;
            avatarTabOpen.Value         = false;
            profileMenu.Setup();
        }

        void OpenAvatarMenu()
        {
            // Reloads from the connected user's data, discarding local avatar edits. Like Awake,
            // it falls back to an empty AvatarDataLive with no user or no avatar data.
            liveAvatarData = localUser.Value?.AvatarData?.Value?.Clone() ?? new AvatarDataLive();
            // Profile edits that the caller has not saved are treated as discarded once this tab
            // opens.
            profileDirty.Value = false;
            avatarTabOpen.Value = true;
            profileDataTabOpen.Value = false;

            if (liveAvatarData.AvatarBody.AvatarSelectionSource == AvatarSelectionDataLive.AvatarSelectionSourceEnum.AvatarGen)
            {
                currentSelectedAvatar.Value = AvatarSelectionDataLive.AvatarSelectionSourceEnum.AvatarGen;
                cavView.Setup(); 
            }
            else
            {
                currentSelectedAvatar.Value = AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe;
                rpmView.Setup(); 
            }
            
            
        }

        private void SaveChanges()
        {
            cavView?.SaveDataToServer();
            rpmView?.SaveDataToServer();
            profileMenu?.SaveDataToServer();
        }
    }
}
