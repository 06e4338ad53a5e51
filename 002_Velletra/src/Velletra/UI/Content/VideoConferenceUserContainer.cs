/*
 * Sets "UserEntryPinned" for one entry of the parent users list, true while that list is pinned to
 * this entry's user.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class VideoConferenceUserContainer : MenuBindingsAttachment
    {
        [SerializeField] private UsersThumbnailBindings userEntry;

        private VideoConferenceUsersList manager;
        private SessionUserWrapper user;
        private ISetting<SessionUserWrapper> currSelectedUser;
        private ISetting<bool> currSelectedUserPinned;
        
        /// <summary>
        /// Reads the entry's UserWrapper and the parent list's settings, so the thumbnail's Setup
        /// and the list's Setup must both have run before Start.
        /// </summary>
        private void Start()
        {
            manager = GetComponentInParent<VideoConferenceUsersList>();
            user = userEntry.UserWrapper;
            currSelectedUser = manager.CurrentSelectedUser;
            currSelectedUserPinned = manager.MaximizedUserPinned;
            
            // True only when pinning is on and the selected user compares equal with == to this
            // entry's user.
            bools["UserEntryPinned"] = new MultiTranslatingSetting<SessionUserWrapper, bool, bool>(currSelectedUser, currSelectedUserPinned,
                (u, pin) => pin && u == user);
        }
    }
}
