/*
 * Binds one invited-guest row: Setup stores the user and a removal callback and fills the row's
 * bindings, and RemoveUser hands that same user back through the callback.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using System;

namespace Velletra.UI.Content
{
    public class InviteGuestOption : MenuBindingsAttachment
    {
        [UnityEngine.SerializeField] private ProfileImageDisplay profileImageDisplay;

        private INotifyDataUser user;
        private Action<INotifyDataUser> onUserRemoved;

        public void Setup(INotifyDataUser user, Action<INotifyDataUser> onUserRemoved)
        {
            this.user = user;
            this.onUserRemoved = onUserRemoved;
            if(user.Id != null)
            {
                // user was selected from popup, update display live
                profileImageDisplay.UpdateUserProfileInfoLive(user);
            }
            // update our bools
            bools["IsMember"] = new Setting<bool>(user.Id != null);
            // Name stays empty for a user without an Id, while IsMember is false and Email is
            // bound either way.
            strings["Name"] = new Setting<string>(user.Id != null ? user.ResolveDisplayName() : "");
            strings["Email"] = new Setting<string>(user.Email);
        }

        public void RemoveUser()
        {
            onUserRemoved?.Invoke(user);
        }
    }
}
