/*
 * Binds one session user's mute state, RTC connection state and microphone level to a widget, and
 * turns a click into a mute action. Setup must run before ToggleMic, because it creates the User
 * setting that ToggleMic reads.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Widgets
{
    public class MuteUserWidget : MenuBindingsAttachment
    {
        public ISetting<SessionUserWrapper> User;
        
        public void Setup(SessionUserWrapper sessionUserWrapper)
        {
            User = new Setting<SessionUserWrapper>(sessionUserWrapper);
            
            // Falls back to false when the user or its Muted setting is null.
            var mutedSetting = User.SubSettingReadonly(u => u?.User?.Muted, defaultValue: false); bools["UserMuted"] = mutedSetting;
            strings["MutedText"] = mutedSetting.Translating(b => b ? "Muted" : "Mute");


            bools["ShowingMutedAlert"] = Singletons.MutedMessageDisplayer().ShowingMutedAlert;
            strings["MutedAlertMessage"] = Singletons.MutedMessageDisplayer().MutedAlertMessage;

            // A user that is not remote, or has no Rtc, gets a fixed Established status, so
            // Connected is true for them. The Started default matches none of the three flags
            // below, so all three are false.
            var connectionStatus = User.SubSettingReadonly(u => (u?.User as ISessionCommunicationRemoteUser)?.Rtc?.ConnectionStatus ?? new Setting<Velletra.RtcCommon.RtcConnectionStatus>(Velletra.RtcCommon.RtcConnectionStatus.Established), Velletra.RtcCommon.RtcConnectionStatus.Started); 
            bools["Connected"] = connectionStatus.Translating(s => s == Velletra.RtcCommon.RtcConnectionStatus.Established);
            bools["Connecting"] = connectionStatus.Translating(s => s == Velletra.RtcCommon.RtcConnectionStatus.Establishing || s == Velletra.RtcCommon.RtcConnectionStatus.Negotiating);
            bools["NoConnection"] = connectionStatus.Translating(s => s == Velletra.RtcCommon.RtcConnectionStatus.Terminated || s == Velletra.RtcCommon.RtcConnectionStatus.Failed || s == Velletra.RtcCommon.RtcConnectionStatus.Unavailable);
            textures["ConnectingSpinner"] = AssetsAccessor.GetLoadingSpinner();
            
            WrappedSetting<float> volume = new WrappedSetting<float>(new Setting<float>());
            // The local user shows its outgoing volume and a remote user its incoming volume; any
            // other user keeps the new empty Setting created above.
            if (sessionUserWrapper.User is ISessionCommunicationLocalUser localUser) volume = new WrappedSetting<float>(localUser.Rtc?.CurrentTransmittingVolume ?? new Setting<float>());
            else if (sessionUserWrapper.User is ISessionCommunicationRemoteUser remoteUser) volume = new WrappedSetting<float>(remoteUser.Rtc?.CurrentReceivingVolume ?? new Setting<float>());
            // The level is scaled by 20, so a volume of 0.05 drives the meter at 1.0.
            floats["MicActivity"] = volume.Translating(v => v * 20f);
            
            // Activity shows only above 0.005, so a level of 0.004 keeps the indicator off.
            bools["ShowMicActivity"] = volume.Translating(v => v > 0.005f); 
        }

        public void DismissMutedAlert()
        {
            Singletons.MutedMessageDisplayer().DismissMutedAlert();
        }
        
        public void ToggleMic(VelletraPointerEvent cpe)
        {
            // The local user toggles their own mute directly, with no confirmation.
            if (User.Value.IsLocalUser)
            {
                SessionActions.MuteModel(!User.Value.User.Muted.Value);
            }
            else
            {
                // A remote user can only be muted here, after a yes/no dialog; clicking an already
                // muted remote user does nothing. The mute is global and targets the user's
                // connection id.
                if (!User.Value.User.Muted.Value)
                {
                    DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "", $"Are you sure you want to mute {User.Value.User.User.UserData.Value.GetVisibleName()}?", "Yes", "No",
                        () =>
                        {
                            SessionActions.MuteRemoteUserGlobal(User.Value.User.ConnectionId);
                        });
                }
            }
            
        }

    }
}
