/*
 * Holds the selected-user setting and a pinned flag for a video conference. It builds the
 * "UsersList" binding from all session users, with each tile reporting clicks to Selected. While
 * unpinned, the selection follows the currently talking user. Each accepted change moves the exit
 * handler to the new user and rebuilds the mute widget. When the shown user exits, pinning is
 * cleared and the selection falls back to the talking user or the local user.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.UI.Widgets;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class VideoConferenceUsersList : MenuBindingsAttachment
    {
        [SerializeField] private MuteUserWidget muteUserWidgetPrefab;
        [SerializeField] private Transform muteUserWidgetParent;
        
        public ISetting<SessionUserWrapper> CurrentSelectedUser;
        public ISetting<bool> MaximizedUserPinned;
        
        private VideoConferenceStreaming streamer;
        private MuteUserWidget currentWidget;
        private SessionUserWrapper shownUser;

        public void Setup(ISetting<SessionUserWrapper> user, VideoConferenceStreaming currentStreamer, bool pinUserByDefault)
        {
            streamer = currentStreamer;
            MaximizedUserPinned = new Setting<bool>(pinUserByDefault);
            muteUserWidgetPrefab.Setup(user.Value);

            // Every user in AllUsers maps to an option whose click goes to Selected.
            elementLists["UsersList"] = new NotifyListTranslator<SessionUserWrapper, UsersMenuOption>(Singletons.SessionController().UsersController.AllUsers,
                u => new UsersMenuOption(u, Selected)).Result;
            
            CurrentSelectedUser = user;
            CurrentSelectedUser.ChangedEvent += CurrentSelectedUserChanged;
            
            // Called once by hand with a null old user, so the initial user goes through the same
            // accept path as later changes.
            CurrentSelectedUserChanged(CurrentSelectedUser.Value, null);
            
            // Shows the fallback text when any link from the wrapper to user data is null.
            strings["CurrentUserName"] = CurrentSelectedUser.Translating(u => u?.User?.User?.UserData?.Value?.GetVisibleName() ?? "No user stream selected");
            
            bools["Pinned"] = MaximizedUserPinned;

            UpdateCurrentPinnedSpeaker(CurrentSelectedUser.Value);
            
            MenuBindingHelpers.CurrentlyTalkingUser.Bind(CurrentlyTalkingUserOnChangedEvent).DisposeOnDestroy(this);
        }

        /// <summary>
        /// The previous widget is destroyed first, so only one instance stays under
        /// muteUserWidgetParent.
        /// </summary>
        private void UpdateCurrentPinnedSpeaker(SessionUserWrapper user)
        {
            if(currentWidget != null)
                Destroy(currentWidget.gameObject);
            
            currentWidget = Instantiate(muteUserWidgetPrefab, muteUserWidgetParent);
            currentWidget.Setup(user);
        }

        /// <summary>
        /// Pinning here stops talking-user changes from overriding a manual choice. Setting the
        /// value can already rebuild the widget through CurrentSelectedUserChanged, and the call
        /// below rebuilds it again even if the feed rejected the user.
        /// </summary>
        private void Selected(UsersThumbnailBindings utb, IContextAccessor context)
        {
            CurrentSelectedUser.Value = utb.UserWrapper;
            MaximizedUserPinned.Value = true;
            
            UpdateCurrentPinnedSpeaker(utb.UserWrapper);
        }

        public void PinUser()
        {
            MaximizedUserPinned.Toggle();
        }

        private void CurrentlyTalkingUserOnChangedEvent(SessionUserWrapper newUser, SessionUserWrapper oldUser)
        {
            // Ignored while pinned, and a null talking user never clears the selection.
            if (!MaximizedUserPinned.Value && newUser != null)
            {
                CurrentSelectedUser.Value = newUser;
            }
        }

        private void CurrentSelectedUserChanged(SessionUserWrapper newUser, SessionUserWrapper oldUser)
        {
            // The exit handler and widget change only when the feed accepted the user, so a
            // rejected user leaves the old state with its exit handler still attached.
            if (streamer.TryUpdateFeed(newUser))
            {
                if (shownUser != null)
                {
                    shownUser.UserExited -= UserExited;
                }
                
                muteUserWidgetPrefab.User.Value = newUser;
                // newUser is not null here, since TryUpdateFeed returns false for null.
                newUser.UserExited += UserExited;
                shownUser = newUser;

                UpdateCurrentPinnedSpeaker(newUser);
            }
        }

        private void UserExited()
        {
            // Unpinning lets talking-user changes drive the selection again.
            MaximizedUserPinned.Value = false;
            SetUserToDefault();
        }
        
        private void SetUserToDefault()
        {
            // Falls back to the local user when nobody is talking.
            CurrentSelectedUser.Value = MenuBindingHelpers.CurrentlyTalkingUser.Value ?? Singletons.SessionController().UsersController.LocalUser.Value;
        }
    }
}
