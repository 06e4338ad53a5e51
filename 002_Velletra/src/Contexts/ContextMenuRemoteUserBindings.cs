/*
 * Drives the context menu for one session user. Setup publishes flags and texts for muting,
 * following and local volume, wires the volume slider, and closes the menu when the user exits.
 * The local volume level is looked up in the user settings' audio level memory by user id and
 * device id. It is shown on the slider through a cube-root curve above 1. Setup must run before
 * any action, since the actions read the stored user and audio setting.
 */
using Assets.Scripts;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.UI;
using Velletra.UI.Content;
using System;
using UnityEngine;

namespace Contexts
{
    public class ContextMenuRemoteUserBindings : MenuBindingsAttachment
    {
        [SerializeField] private VelletraSlider slider;
        IContextAccessor context;
        private SessionUserWrapper user;

        private Setting<float> sliderValueSetting;
        private ISetting<float> mappedVolumeSetting;
        private ISetting<UserAudioLevelAssignmentMemory.LevelMemory> audioLevelSetting;
        private IDisposable audiolevelbinding;

        public void Setup(IContextAccessor context, SessionUserWrapper user)
        {
            this.context = context;
            this.user = user;

            // When this user exits, the context menu is closed through the placer found in the
            // stored context.
            user.UserExited += UserOnUserExited;

            // The null-conditional chain lets a missing inner user fall back to false instead of
            // throwing.
            var isMute = new Setting<SessionUserWrapper>(user).SubSettingReadonly(u => u?.User?.Muted, false);
            bools["UserMuted"] = isMute;

            bools["IsDesktop"] = new Setting<bool>(context.IsDesktop());

            // This is true while the spectator camera data's followed connection id equals this
            // user's connection id.
            var isFollowing = Singletons.GlobalDataContainer().Get<SpectatorCameraData>().ConnectionIdToFollow.Translating(cId => cId == user?.User?.ConnectionId);

            bools["CanUnfollowUser"] = HelperFunctions.AndSetting(isFollowing, new Setting<bool>(context.IsDesktop()));
            bools["HasFollowFindControls"] = new Setting<bool>(context.IsDesktop());
            // Following is offered only on desktop, and only when the user has a co-presence value
            // and is not already followed.
            bools["CanFollowUser"] = HelperFunctions.AndSetting(
                HelperFunctions.AndSetting(user.User.LatestCoPresence.Translating(cpl => cpl != null), HelperFunctions.Inverse(isFollowing)),
                new Setting<bool>(context.IsDesktop()));


            // Volume 1, not muted, is used when the wrapper has no User. Otherwise a sub-setting
            // replaces it and fetches the stored level for the user and the current device id. The
            // string "-" is used when the device id is null.
            audioLevelSetting = new Setting<UserAudioLevelAssignmentMemory.LevelMemory>(new UserAudioLevelAssignmentMemory.LevelMemory(1, false));
            if (user.User != null)
            {
                audioLevelSetting = user.User.DeviceState.SubSetting(ds =>
                    UserSettings.Instance.AudioLevelsMemory.GetVolumeSettingForUser(user.User.Id, "-", ds.DeviceId ?? "-"), UserAudioLevelAssignmentMemory.LevelMemory.Default());
            }

            var localMuted = audioLevelSetting.Translating(lm => lm.Muted);
            bools["UserLocalMuted"] = localMuted;

            strings["FollowingUserText"] = isFollowing.Translating(isFollowing => isFollowing ? "Stop Following User" : "Follow User");


            // This is a two-way mapping between the stored volume and the slider position. Values
            // below 1 pass through unchanged. Values of 1 and above use the cube root on read and
            // the cube on write. So slider 1.8 stores about 5.83 (1.8³), and a stored 8 shows as
            // 2. Writing through this mapping always builds a level with muted false.
            mappedVolumeSetting = audioLevelSetting.Translating(src => src.Volume < 1 ? src.Volume : Mathf.Pow(src.Volume, 1f / 3),
                ui => new UserAudioLevelAssignmentMemory.LevelMemory(ui < 1 ? ui : Mathf.Pow(ui, 3), false));

            // Given the mapping, the range 0 to 1.8 covers stored volumes from 0 up to about 5.83.
            slider.minValue = 0f;
            slider.maxValue = 1.8f;

            // The slider's setting starts once from the mapped value. Nothing here copies later
            // changes of the stored level into it; only slider changes flow out, through
            // SliderValueChanged.
            sliderValueSetting = new Setting<float>(mappedVolumeSetting.Value);
            changeableFloats["UserVolumeSlider"] = sliderValueSetting;
            sliderValueSetting.ChangedEvent += SliderValueChanged;

            var _userName = user.User.User.UserData.Translating(data => data?.GetVisibleName());

            // Both tooltip texts capture the user name as it is at Setup. Only the choice between
            // them follows the local mute state.
            var localUnMuteUserToolTip = _userName.Translating(s => $"Unmute {s} for you").Value;
            var localMuteUserToolTip = _userName.Translating(s => $"Mute {s} for you").Value;

            strings["LocalMuteUserToolTip"] = localMuted.Translating(m => m ? localUnMuteUserToolTip : localMuteUserToolTip);

            strings["MuteText"] = isMute.Translating(isMute => isMute ? "Muted" : "Mute");

            var globallyUnMutedToolTip = $"Cannot unmute other users";
            // The global mute text also embeds the name as it is at Setup.
            var globallyMutedText = $"Mute {_userName.Value} globally";
            strings["GlobalMuteUserToolTip"] = isMute.Translating(m => m ? globallyUnMutedToolTip : globallyMutedText);
        }

        private void SliderValueChanged(float newValue, float oldValue)
        {
            mappedVolumeSetting.Value = newValue;

            // If the slider reaches exactly 0 and the level is not muted, the level is marked
            // muted and keeps its volume. Otherwise any existing mute is cleared.
            if (newValue.Equals(0f) && !audioLevelSetting.Value.Muted)
            {
                audioLevelSetting.Value = new UserAudioLevelAssignmentMemory.LevelMemory(audioLevelSetting.Value.Volume, true);
            }
            else if (audioLevelSetting.Value.Muted)
            {
                audioLevelSetting.Value = new UserAudioLevelAssignmentMemory.LevelMemory(audioLevelSetting.Value.Volume, false);
            }
        }

        public void FindUser(VelletraPointerEvent cpe)
        {
            Singletons.DeviceInitManager().Device.Spectator.CameraFollower.LookAtUserFromConnectionId(user.User.ConnectionId);
        }

        public void FollowUser(VelletraPointerEvent cpe)
        {
            // Following needs a co-presence value, the same rule as CanFollowUser; without one
            // nothing happens.
            if (user.User.LatestCoPresence.Value == null)
                return;

            Singletons.DeviceInitManager().Device.Spectator.CameraFollower.ReceiveConnectionIdToFollow(user.User.ConnectionId);
        }

        public void UnFollowUser(VelletraPointerEvent cpe)
        {
            Singletons.DeviceInitManager().Device.Spectator.CameraFollower.StopFollowing();
        }

        public void ToggleLocalMuteUser(VelletraPointerEvent cpe)
        {
            // When unmuting a level whose volume is 0, the volume is raised to 0.1 so it does not
            // stay at 0. In every other case only the muted flag flips.
            var vol = audioLevelSetting.Value.Volume;

            if (vol.Equals(0f) && audioLevelSetting.Value.Muted)
            {
                vol = 0.1f;
            }

            audioLevelSetting.Value = new UserAudioLevelAssignmentMemory.LevelMemory(vol, !audioLevelSetting.Value.Muted);
        }

        public void ToggleMic(VelletraPointerEvent cpe)
        {
            // The local user toggles their own mute directly. Another user can be muted only
            // globally, after a confirmation dialog, and nothing happens if they are already
            // muted.
            if (user.IsLocalUser)
            {
                SessionActions.MuteModel(!user.User.Muted.Value);
            }
            else
            {
                if (!user.User.Muted.Value)
                {
                    DialogHelper.Create.YesOrNo(cpe.Context, "yesno", "", $"Are you sure you want to mute {user.User.User.UserData.Value.GetVisibleName()}?", "Yes", "No", () =>
                    {
                        SessionActions.MuteRemoteUserGlobal(user.User.ConnectionId);
                    });
                } 
            }
        }

        private void UserOnUserExited()
        {
            context.Get<IContextMenuPlacer>().CloseContextMenu();
        }
    }
}
