/*
 * Shows a session user on the avatar photo, but only a user that has a profile texture provider.
 * The result tells the users list whether the switch happened.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class VideoConferenceStreaming : MenuBindingsAttachment
    {
        [SerializeField] private VelletraAvatarPhoto avatar;
        
        public void Setup(ISetting<SessionUserWrapper> user)
        {
            TryUpdateFeed(user.Value);
        }

        public bool TryUpdateFeed(SessionUserWrapper newUser)
        {
            // Both a null user and a user without a texture provider are rejected with no change
            // to the photo.
            if (newUser?.UserProfileTextureProvider == null)
            {
                return false;
            }
            
            avatar?.SetUser(newUser);
            
            return true;
        }
    }
}
