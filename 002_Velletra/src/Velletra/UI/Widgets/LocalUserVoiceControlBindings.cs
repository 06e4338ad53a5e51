/*
 * Binds the local user's mute state, tooltips, muted-alert text, mic activity and moderator
 * options, and runs the mute, reset and all-user requests. Mic activity follows the local user
 * through OnChange, which rebinds volumeWrapper whenever the local user changes. On phones and
 * unknown devices the user is muted at startup.
 */
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using Velletra.UI.Content;
using Assets.Scripts;

using UnityEngine;

namespace Velletra.UI.Widgets
{
    
    public class LocalUserVoiceControlBindings : MenuBindingsAttachment
    {
        SubSettingReadonly<SessionUserWrapper, bool> muted;

        /// <summary>
        /// Starts wrapping a plain false setting until OnChange binds it to a live volume.
        /// </summary>
        WrappedSetting<bool> volumeWrapper = new WrappedSetting<bool>(new Setting<bool>());
        
        void Awake()
        {
            Singletons.SessionController().UsersController.LocalUser.Bind(OnChange).DisposeOnDestroy(this);

            var localUserExists = Singletons.SessionController().UsersController.LocalUser.Translating(lu => lu != null);

            muted = new SubSettingReadonly<SessionUserWrapper, bool>(Singletons.SessionController().UsersController.LocalUser, lu => lu?.User?.Muted ?? new Setting<bool>(false), false);
            
            // Muted reads true only while a local user exists.
            bools["Muted"] = muted.AndSetting(localUserExists);

            strings["MutedTooltip"] = muted.Translating(b => b ? "Unmute Yourself" : "Mute Yourself");
            
            bools["ShowingMutedAlert"] = Singletons.MutedMessageDisplayer().ShowingMutedAlert;
            strings["MutedAlertMessage"] = Singletons.MutedMessageDisplayer().MutedAlertMessage;

            // True once the user count is 2 or more.
            bools["OtherUsersExistToMute"] = Singletons.SessionController().UsersController.AllUsers.CountSetting.Translating(userCount => userCount > 1);

            bools["DevOrStage"] = new Setting<bool>(AppInfo.DevOrStageBuild); 

            bools["ShowMicActivity"] = volumeWrapper; 
            
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            {
                
                // Toggle inverts the current state, so it is called only when unmuted, leaving the
                // user muted.
                if (!muted.Value) { Toggle(); }
                
                
                
                Debug.Log("set mute check: " + muted.Value);
            }
		}

        private void OnChange(SessionUserWrapper lu, SessionUserWrapper oldValue)
        {
            if(lu?.User is ISessionCommunicationLocalUser localUser)
            {
	            // Only local communication users are bound; mic activity is true above a volume of
	            // 0.005, and a missing Rtc yields a constant 0, so false.
	            volumeWrapper.BindTo(new WrappedSetting<float>(localUser.Rtc?.CurrentTransmittingVolume ?? new Setting<float>(0)).Translating(v => v >0.005f)); 
            }
        }

        public void Toggle()
        {
	        // Passes the opposite of the current mute state.
	        SessionActions.MuteModel(muted.Inverse().Value);
        }

	    public void DismissMutedAlert()
	    {
		    Singletons.MutedMessageDisplayer().DismissMutedAlert();
	    }

        public void ResetVoiceAndVideo()
        {
            var rtcContext = Singletons.SessionController().RtcContext;

            if(rtcContext != null )
            {
                // Skipped when no RTC context exists.
                rtcContext.ForceRestartSystem();
            }
        }

        public void MuteAllUsers(VelletraPointerEvent cpe)
	    {
            // The mute-all action runs only if the dialog's Yes is chosen.
            DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "Are you sure?", "Are you sure you want to mute all users in the space?", "Yes", "No", SessionActions.MuteAllRemoteUsers);
	    }
	    
	    public void InviteAllUsersToFollow(VelletraPointerEvent cpe)
	    {
		    DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "Are you sure?", "Are you sure you want to require all users to follow?", "Yes", "No", SessionActions.RequestAllUsersFollowMe);
	    }

	    public void RequestAllToStream(VelletraPointerEvent cpe)
	    {
		    // Uses the first available application stream; with none, no dialog is shown.
		    var appStreamOption = Singletons.ApplicationStreamService().StreamOptions.FirstOrDefault();
		    if (appStreamOption == null) return;
		    var appStream = new RtcInputSource()
		    {
			    Id = "Application",
			    Name = $"Application: '{appStreamOption.Name?.Value}'"
		    };
		    
		    // Serialized before the dialog opens, so the stream chosen here is the one sent on
		    // Yes.
		    string streamString = appStream.ToJson();

	        DialogHelper.Create.YesOrNo(cpe.Context, "yesno", 
                "Require All to Stream?", "Are you sure you want to require all users to stream?", "Yes", "No", 
				() => SessionActions.RequestAllUsersStream(streamString));
        }
    }
}
