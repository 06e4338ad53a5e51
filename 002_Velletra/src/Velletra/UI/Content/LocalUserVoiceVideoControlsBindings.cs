/*
 * Drives the local user's voice, camera and presentation controls in a context menu. Setup
 * publishes mute, camera, AR, permission and presenting flags, plus tooltip and label texts, most
 * of them derived from shared session settings. The handlers then act through the session
 * controller or session actions. The camera and presentation states are kept in fields because
 * ToggleStreamCamera and TogglePresenting read them, so Setup must run before either handler.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class LocalUserVoiceVideoControlsBindings : MenuBindingsAttachment
    {
        private IReadonlySetting<bool> camState;
        private IReadonlySetting<bool> presentationState;

        public void Setup(IContextAccessor context)
        {
            bools["IsVr"] = new Setting<bool>(context.IsVr());
            var localUserPresent = Singletons.SessionController().UsersController.LocalUser.Translating(lu => lu != null);
            var localUserMuted = Singletons.SessionController().UsersController.LocalUser.SubSettingReadonly(lu => lu?.User?.Muted ?? new Setting<bool>(false));
            // UnMuted is true only while a local user exists and is not muted. With no local user
            // the muted flag falls back to false, and the presence check keeps that case from
            // showing as unmuted.
            bools["UnMuted"] = localUserMuted.Inverse().AndSetting(localUserPresent);
            
            bools["ShowingMutedAlert"] = Singletons.MutedMessageDisplayer().ShowingMutedAlert;
            strings["MutedAlertMessage"] = Singletons.MutedMessageDisplayer().MutedAlertMessage;
            // The count includes the local user, so for example two users means exactly one other
            // person is present.
            bools["OtherUsersExist"] = Singletons.SessionController().UsersController.AllUsers.CountSetting.Translating(userCount => userCount > 1);
            strings["MutedTooltip"] = localUserMuted.Translating(b => b ? "Unmute Yourself" : "Mute Yourself");
            bools["DevOrStage"] = new Setting<bool>(AppInfo.DevOrStageBuild);
            //camera
            camState = Singletons.SessionController().LocalCommUser.SubSettingReadonly<ISessionCommunicationLocalUser, bool>(comm => comm?.CameraStreamActive ?? new Setting<bool>(false));
            bools["CameraOn"] = camState;
            var cameraResourceManager = Singletons.DeviceInitManager().Device.CameraResourceManager;
            // A camera counts as selectable when the stored selection is non-empty and is not the
            // JSON entry named None, and the resource manager reports a camera. When there is no
            // resource manager, that last part defaults to true.
            var camExistsToTurnOn = UserSettings.Instance.VideoCameraInputDeviceSelection.Translating(s => !string.IsNullOrEmpty(s) && !s.Equals("{\"id\":\"\",\"name\":\"None\"}")).AndSetting(cameraResourceManager?.CameraAvailable ?? new Setting<bool>(true));
            bools["CameraExistsToTurnOn"] = camExistsToTurnOn;

            var inAr = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode;
            bools["InScreenAr"] = inAr;

            bools["HasCameraAccess"] = new Setting<bool>(DeviceInfo.Info.HasCameraAccess);
            var hasPermissionToPresent = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:communications:streamInput");
            this.DisposeOnDestroy(hasPermissionToPresent);
            bools["PermissionToPresent"] = hasPermissionToPresent.LiveValue;;
            var hasPermissionToTurnOnCamera = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:communications:cameraInput");
            this.DisposeOnDestroy(hasPermissionToTurnOnCamera);
            // Camera permission is forced off in VR, whatever the room policy says.
            bools["PermissionToTurnOnCamera"] = hasPermissionToTurnOnCamera.LiveValue.AndSetting(new Setting<bool>(!context.IsVr()));
            
            const string noCameraTooltip = "Select Camera Source in Menu Above";
            const string inArTooltip = "Cannot Use Camera While in AR Mode";

            strings["CameraText"] = camState.Translating(b => b ? "Turn off Camera..." : "Turn on Camera...");
            bools["CanTurnOnCamera"] = camExistsToTurnOn;
            // The AR state is read inside the translation instead of being combined as a source.
            // The tooltip therefore takes InArMode's value at the moment camExistsToTurnOn turns
            // false.
            strings["CameraDisabledTooltip"] = camExistsToTurnOn.Translating(b => b ? string.Empty : inAr.Value  ? inArTooltip : noCameraTooltip);

            presentationState = Singletons.SessionController().LocalCommUser.SubSettingReadonly<ISessionCommunicationLocalUser, bool>(comm => comm?.PresentationStreamActive ?? new Setting<bool>(false));
            bools["PresentingOn"] = presentationState;

            // Presenting is possible only once a desired board stream has been chosen.
            var canPresent = Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Translating(bs => bs != null);
            bools["CanPresent"] = canPresent;
            strings["DisabledStreamToolTip"] = canPresent.Translating(b => b ? string.Empty : "Select a camera to stream");
            strings["PresentingText"] = presentationState.Translating(b => b ? "Stop Presenting..." : "Present Screen...");
        }

        /// <summary>
        /// The new mute state is the inverse of the permanent muted state, not of the user's Muted
        /// flag that the bindings show.
        /// </summary>
        public void ToggleMute() => SessionActions.MuteModel(!Singletons.SessionController().PermanentMutedState.Value);

        public void DismissMutedAlert() => Singletons.MutedMessageDisplayer().DismissMutedAlert();

        public void MuteAllUsers(VelletraPointerEvent cpe) => DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "Are you sure?", "Are you sure you want to mute all users in the space?", "Yes", "No", SessionActions.MuteAllRemoteUsers);
        public void InviteAllUsersToFollow(VelletraPointerEvent cpe) => DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "Require All to Follow?", "Are you sure you want to require all users to follow?", "Yes", "No", SessionActions.RequestAllUsersFollowMe);
        
        /// <summary>
        /// Requests the opposite of the camera stream's current state, and does nothing when there
        /// is no local communication user.
        /// </summary>
        public void ToggleStreamCamera(VelletraPointerEvent cpe) => Singletons.SessionController().LocalCommUser.Value?.UpdateLocalUserCameraStreamState(!camState.Value);
        
        public void TogglePresenting(VelletraPointerEvent cpe)
        {
            if (presentationState.Value)
                StopPresenting(cpe);
            else
                StartPresenting(cpe);
        }
        
        public void RequestAllToStream(VelletraPointerEvent cpe) {

            // Only the first application stream option is offered; if there is none, no dialog
            // appears.
            var appOption = Singletons.ApplicationStreamService().StreamOptions.FirstOrDefault();
            if (appOption == null) {
                return;
            }

            // The name is written as Application: followed by the option name in single quotes,
            // which is the form StartPresenting strips back to the bare name.
            string streamString = new RtcInputSource() {
                Id = "Application",
                Name = $"Application: '{appOption.Name?.Value}'"
            }.ToJson();
            DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "Require All to Stream?", "Are you sure you want to require all users to stream?", "Yes", "No", () => {
                SessionActions.RequestAllUsersStream(streamString);
            });
        }

        void StopPresenting(VelletraPointerEvent cpe) => Singletons.SessionController().LocalCommUser.Value?.UpdateLocalUserPresentationState(false);

        void StartPresenting(VelletraPointerEvent cpe)
        {
            var stream = Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Value;
            // Without a chosen stream the streams menu opens instead, and presenting is not
            // started.
            if (stream == null)
            {
                // gotta select another stream                    
                MenuOpeningHelpers.OpenStreamsMenu(cpe.Context);
            }
            else
            {
                // Presentation is switched on before any application is selected, so it stays on
                // even when the name check below returns early.
                Singletons.SessionController().LocalCommUser.Value?.UpdateLocalUserPresentationState(true);
                if (stream.Id.ToLowerInvariant().StartsWith("application"))
                {
                    if ((stream.Name.ToLowerInvariant() == "application")) {
                        return;
                    }
                    const string startString = "Application: '";
                    // Cuts off the prefix and the closing quote. For example, Application:
                    // 'deck.mp4' has 23 characters, so Substring(14, 23 - 14 - 1) gives deck.mp4.
                    var streamFileName = stream.Name.Substring(startString.Length, stream.Name.Length - startString.Length - 1);
                    Singletons.ApplicationStreamService().SelectStreamByName(streamFileName);
                }
            }
        }
    }
}
