/*
 * Represents one selected user in an invite member list. Setup binds the name, the selected flag
 * and the profile image, and the select and remove actions report back through the callbacks given
 * to Setup.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class InviteMemberSelectedUserEntry : MenuBindingsAttachment
    {
        public INotifyDataUser User;
        private readonly Setting<bool> selected = new Setting<bool>();

        private System.Action<INotifyDataUser> onRemoveUser;
        private System.Action<VelletraPointerEvent, InviteMemberSelectedUserEntry> onSelectUser;

        public void Setup(INotifyDataUser user, System.Action<VelletraPointerEvent, InviteMemberSelectedUserEntry> onSelectUser,
            System.Action<INotifyDataUser> onRemoveUser)
        {
            User = user;
            this.onRemoveUser = onRemoveUser;
            this.onSelectUser = onSelectUser;

            strings["Name"] =
                new Setting<string>(user.ResolveDisplayName());

            bools["Selected"] = selected;
            GetComponentInChildren<ProfileImageDisplay>().UpdateUserProfileInfoLive(user);
        }

        public void SelectUser(VelletraPointerEvent cpe)
        {
            // The callback runs before the flag is set, so if it deselects other entries,
            // including this one, this entry still ends selected.
            onSelectUser?.Invoke(cpe, this);
            selected.Value = true;
        }

        public void DeselectUser()
        {
            // This only clears the flag; no callback is told.
            selected.Value = false;
        }

        public void RemoveUser()
        {
            onRemoveUser?.Invoke(User);
        }
    }
}
