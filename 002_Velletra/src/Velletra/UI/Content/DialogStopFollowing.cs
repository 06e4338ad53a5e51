/*
 * Shows whom the spectator camera is following. It closes the dialog when following ends, either
 * through the StopFollowing button or when the follower's IsFollowing setting turns false. The
 * name is resolved once in Awake and does not change if the followed user changes later.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    public class DialogStopFollowing : MenuBindingsAttachment, IDialog
    {
        private Action onCloseDialog;

        private void Awake()
        {
            var followingId = Singletons.DeviceInitManager().Device.Spectator.CameraFollower.FollowingUserId;
            var userWrapper = Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(u => u.User.ConnectionId == followingId);
            // Falls back to an empty name when no user's connection id matches or any link in the
            // chain is null, which gives "Following ".
            var userName = userWrapper?.User?.User?.UserData?.Value?.GetVisibleName() ?? "";
            strings["FollowingText"] = new Setting<string>($"Following {userName}");

            Singletons.DeviceInitManager().Device.Spectator.CameraFollower.IsFollowing.Bind(IsFollowingOnChangedEvent).DisposeOnDestroy(this);
            this.ExecOnDestroy(() => Singletons.DeviceInitManager().Device.Spectator.CameraFollower.IsFollowing.ChangedEvent -= IsFollowingOnChangedEvent);
        }

        public void DialogSetup(Action closeDialog) => onCloseDialog = closeDialog;

        public void StopFollowing(VelletraPointerEvent cpe)
        {
            Singletons.DeviceInitManager().Device.Spectator.CameraFollower.StopFollowing();
            onCloseDialog?.Invoke();
        }
        
        private void IsFollowingOnChangedEvent(bool newValue, bool oldValue)
        {
            // Only a change to false closes the dialog; a change to true is ignored.
            if (!newValue)
            {
                onCloseDialog?.Invoke();
            }
        }
    }
}
