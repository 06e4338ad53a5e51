/*
 * Binds the local user's mute and connection state to a floating XR mic button and lets a click
 * toggle the local mute. The local user setting is read in Start, and ToggleMic relies on that
 * value.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;

namespace Velletra.UI.Widgets
{
    public class SpatialLocalUserMuteBindings : MenuBindingsAttachment
    {
        private Setting<SessionUserWrapper> user;

        private void Start()
        {
            user = Singletons.SessionController().UsersController.LocalUser;

            // The policy handle is disposed with this component, which ends the live evaluation
            // that the Visible binding reads.
            var evalHandle = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:xrMenus"); DisposableDestructionHelpers.DisposeOnDestroy(evalHandle, this);

            // The button shows only when the user setting is on and the room policy allows it.
            bools["Visible"] = UserSettings.Instance.XRMicFloatingButton.AndSetting(evalHandle.LiveValue);
            bools["InRoom"] = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Translating(state => state == SessionStateData.State.InRoom);
            
            var mutedSetting = user.SubSettingReadonly(u => u?.User?.Muted, defaultValue: false);
            bools["UserMuted"] = mutedSetting;
            strings["MutedText"] = mutedSetting.Translating(b => b ? "Muted" : "Mute");

            // If the local user is not a remote user, the cast gives null and the fixed
            // Established setting is used, so Connected reads true. Started, the default, sets
            // none of the three flags.
            var connectionStatus = user.SubSettingReadonly(u => (u?.User as ISessionCommunicationRemoteUser)?.Rtc.ConnectionStatus ?? new Setting<Velletra.RtcCommon.RtcConnectionStatus>(Velletra.RtcCommon.RtcConnectionStatus.Established), Velletra.RtcCommon.RtcConnectionStatus.Started); 
            bools["Connected"] = connectionStatus.Translating(s => s == Velletra.RtcCommon.RtcConnectionStatus.Established);
            bools["Connecting"] = connectionStatus.Translating(s => s == Velletra.RtcCommon.RtcConnectionStatus.Establishing || s == Velletra.RtcCommon.RtcConnectionStatus.Negotiating);
            bools["NoConnection"] = connectionStatus.Translating(s => s == Velletra.RtcCommon.RtcConnectionStatus.Terminated || s == Velletra.RtcCommon.RtcConnectionStatus.Failed || s == Velletra.RtcCommon.RtcConnectionStatus.Unavailable);
            textures["ConnectingSpinner"] = AssetsAccessor.GetLoadingSpinner();
            
        }

        public void ToggleMic(VelletraPointerEvent cpe)
        {
            // Flips the current mute value, so two clicks return to the starting state.
            SessionActions.MuteModel(!user.Value.User.Muted.Value);
        }
    }


}
