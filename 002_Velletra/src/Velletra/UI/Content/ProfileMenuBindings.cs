/*
 * Binds the connected user's profile fields, email and profile picture to a menu and sends edits
 * to the server. Awake and Setup fill four editable string settings from the connected user. Each
 * setting's change handler records the new value in a private modifications record and raises
 * Dirty. Choosing or removing a picture is forwarded to the image display and also raises Dirty.
 * SaveDataToServer saves the photo first, then sends whichever recorded fields are non-null, and
 * Teardown removes the handlers that Awake and Setup attach.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ProfileMenuBindings : MenuBindingsAttachment
    {
        [SerializeField]
        private LocalUserProfileImageDisplay localUserProfileImage;

        /// <summary>
        /// Every field handler and both picture actions raise this. Setup clears it, and
        /// SaveDataToServer copies field edits only while it is true.
        /// </summary>
        public readonly ISetting<bool> Dirty = new Setting<bool>(false);

        private readonly Setting<string> firstNameSetting = new Setting<string>();
        private readonly Setting<string> lastNameSetting = new Setting<string>();
        private readonly Setting<string> screenNameSetting = new Setting<string>();
        private readonly Setting<string> locationSetting = new Setting<string>();
        private readonly LocalProfileModifications profileModifications = new LocalProfileModifications();

        private readonly ISetting<Texture> picTexture = new Setting<Texture>();
        private readonly ISetting<string> email = new Setting<string>();
        
        private IReadonlySetting<Vector2> imageSize;

        private IReadonlySetting<INotifyDataUser> localUser;

        private Task localProfilePicDisplay;

        private void Awake()
        {
            localUser = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser;

            // IsXR is true when the nearest parent Canvas renders in world space. It is computed
            // once here and never updated afterwards.
            bools["IsXR"] = new Setting<bool>(HelperFunctions.GetComponentInAllParents<Canvas>(gameObject).renderMode == RenderMode.WorldSpace);
            textures["ProfilePic"] = picTexture;

            strings["Email"] = email;
            bools["Dirty"] = Dirty;
            strings["Email"] = new Setting<string>(localUser.Value.Email);

            changeableStrings["FirstName"] = firstNameSetting;
            changeableStrings["LastName"] = lastNameSetting;
            changeableStrings["ScreenName"] = screenNameSetting;
            changeableStrings["Location"] = locationSetting;

            localUser.ChangedEvent += LocalUserOnChangedEvent;

            // This first fill runs before the four field handlers are attached below, so loading
            // the user's current values neither marks the menu dirty nor fills the modifications
            // record.
            LocalUserOnChangedEvent(localUser.Value, null);

            firstNameSetting.ChangedEvent += FirstNameUpdate;
            lastNameSetting.ChangedEvent += LastNameUpdate;
            screenNameSetting.ChangedEvent += ScreenNameUpdate;
            locationSetting.ChangedEvent += LocationNameUpdate;
        }

        public void Setup()
        {
            if (localUser != null)
            {
                localUser.ChangedEvent -= LocalUserOnChangedEvent;
            }

            localUser = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser;

            // Setup drops any earlier subscription before subscribing, so the handler is
            // attached once.
            localUser.ChangedEvent += LocalUserOnChangedEvent;

            LocalUserOnChangedEvent(localUser.Value, null);

            // Setup's refresh runs with the field handlers already attached, so any change events
            // it raises set Dirty. Clearing it afterwards leaves a freshly loaded profile
            // non-dirty.
            Dirty.Value = false;
        }

        private void LocalUserOnChangedEvent(INotifyDataUser newValue, INotifyDataUser oldValue)
        {
            // A null user or a null field gives null, and that null is written into the setting as
            // is.
            firstNameSetting.Value = newValue?.FirstName?.Value;
            lastNameSetting.Value = newValue?.LastName?.Value;
            screenNameSetting.Value = newValue?.ScreenName?.Value;
            locationSetting.Value = newValue?.Location?.Value;

            localUserProfileImage.ResetProfilePic();
        }

        public void ChooseProfilePic(VelletraPointerEvent ev)
        {
            Dirty.Value = true;
            localUserProfileImage.ChooseProfilePic(ev);
        }

        public void RemoveProfilePic(VelletraPointerEvent ev)
        {
            Dirty.Value = true;
            localUserProfileImage.RemoveProfilePic();
        }

        #region Change Handles

        private void ScreenNameUpdate(string str, string old)
        {
            profileModifications.ScreenName = str;
            Dirty.Value = true;
        }

        private void FirstNameUpdate(string str, string old)
        {
            profileModifications.FirstName = str;
            Dirty.Value = true;
        }

        private void LastNameUpdate(string str, string old)
        {
            profileModifications.LastName = str;
            Dirty.Value = true;
        }

        private void LocationNameUpdate(string str, string old)
        {
            profileModifications.Location = str;
            Dirty.Value = true;
        }

        #endregion

        public async Task SaveDataToServer()
        {
            // The photo is saved before the profile fields. An exception from this call is not
            // caught here, so it stops the field update.
            await localUserProfileImage.SavePhotoDataToServer();

            var newUserData = new UserProfileInfoLive();

            // Only non-null recorded values are copied, so a field that never raised a change
            // event stays unset in the request. When Dirty is false, the request is sent with no
            // profile field set.
            if (Dirty.Value)
            {
                if (profileModifications.ScreenName != null)
                {
                    newUserData.ScreenName = profileModifications.ScreenName;
                }

                if (profileModifications.FirstName != null)
                {
                    newUserData.FirstName = profileModifications.FirstName;
                }

                if (profileModifications.LastName != null)
                {
                    newUserData.LastName = profileModifications.LastName;
                }

                if (profileModifications.Location != null)
                {
                    newUserData.UserLocation = profileModifications.Location;
                }
            }

            // A failed profile update is logged and swallowed, so the returned task completes
            // normally and Dirty keeps its value.
            try
            {
                await ZalmeRio.Scripts.Misc.RestCommunicationHelpers.UpdateUserInfo(newUserData);
            }

            catch (Exception e)
            {
                Velletra.Base.Core.DebugOutput.Error("Failed to update location: " + e);
            }

        }

        public void Teardown()
        {
            // The localUser handler is removed from whichever setting Setup last fetched, or from
            // the one Awake fetched if Setup never ran.
            localUser.ChangedEvent -= LocalUserOnChangedEvent;

            firstNameSetting.ChangedEvent -= FirstNameUpdate;
            lastNameSetting.ChangedEvent -= LastNameUpdate;
            screenNameSetting.ChangedEvent -= ScreenNameUpdate;
            locationSetting.ChangedEvent -= LocationNameUpdate;
        }

        /// <summary>
        /// Holds the last value each field handler received, and a null field means no change event
        /// has reached it. Nothing in this class clears these values after a save.
        /// </summary>
        private class LocalProfileModifications
        {
            public string ScreenName;
            public string FirstName;
            public string LastName;
            public string Location;
        }
    }
}
