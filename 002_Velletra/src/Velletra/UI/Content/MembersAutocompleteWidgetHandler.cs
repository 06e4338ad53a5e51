/*
 * Shows the chosen users as removable entries next to the autocomplete input. Awake wraps the
 * selection list in a translator, so each selected user becomes a SelectedUserOption element under
 * "SelectedUsers". Clicking an entry makes it current; Backspace removes the current entry and Tab
 * returns focus to the input. Picking a user clears the input, scrolls the list to its origin on
 * the next frame and, on screen, gives focus back to the input. Removals leave through
 * OnUserRemoved.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class MembersAutocompleteWidgetHandler : VelletraAutocompleteUserHandler, IPointerClickHandler
    {
        public event Action<INotifyDataUser> OnUserRemoved;

        [SerializeField] private ScrollRect scrollRect;

        private NotifyListTranslator<INotifyDataUser, SelectedUserOption> translator;

        /// <summary>
        /// The entry last clicked; only it is affected by Backspace, and Tab clears it.
        /// </summary>
        private InviteMemberSelectedUserEntry currentSelectedUserEntry;

        private int currentSelectedIndex;

        /// <summary>
        /// Clears and refills the selection item by item, so the translator rebuilds the entries;
        /// OnUserSelected is not raised for these users.
        /// </summary>
        public void Populate(List<INotifyDataUser> su)
        {
            SelectedUsers.Clear();
            foreach (var user in su)
            {
                SelectedUsers.Add(user);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Each selected user is wrapped with callbacks to this widget, so entry clicks and
            // removals come back to SelectedUser and HandleRemoveUser.
            translator = new NotifyListTranslator<INotifyDataUser, SelectedUserOption>(SelectedUsers,
                user => new SelectedUserOption(user, SelectedUser, HandleRemoveUser));
            
            elementLists["SelectedUsers"] = translator.Result;
        }

        /// <summary>
        /// These keys are checked only while autocomplete options are showing.
        /// </summary>
        protected override void HandleAutocompleteOptionsOnlyActions()
        {
            base.HandleAutocompleteOptionsOnlyActions();

            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                HandleBackspace();
            }

            if (Input.GetKeyDown(KeyCode.Tab))
            {
                HandleTabInput();
            }
        }

        private void SelectedUser(VelletraPointerEvent cpe, InviteMemberSelectedUserEntry newSelection)
        {
            currentSelectedUserEntry?.DeselectUser();
            currentSelectedUserEntry = newSelection;

            EventSystem.current.SetSelectedGameObject(newSelection.gameObject);
        }

        /// <summary>
        /// Focus goes back to the text input and no entry stays current.
        /// </summary>
        private void HandleTabInput()
        {
            currentSelectedUserEntry?.DeselectUser();
            currentSelectedUserEntry = null;
            EventSystem.current.SetSelectedGameObject(InputField.gameObject);
        }

        /// <summary>
        /// Does nothing when no entry is current.
        /// </summary>
        private void HandleBackspace()
        {
            if (currentSelectedUserEntry != null)
            {
                currentSelectedUserEntry.DeselectUser();
                
                currentSelectedUserEntry.RemoveUser();
            }
        }

        protected override void UserSelected(INotifyDataUser user)
        {
            base.UserSelected(user);

            // The scroll is set one frame later, after the new entry exists, and is skipped if the
            // widget has been destroyed by then.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (this.NullOrDestroyed()) return;

                scrollRect.normalizedPosition = Vector2.zero;
            });

            InputField.text = "";

            // In world-space use, focus is left as it is.
            if (!IsScreen) return;

            // Focus is dropped first and given back one frame later, once the cleared text has
            // taken effect.
            EventSystem.current.SetSelectedGameObject(null);
            //We need to wait one frame in order for the text to clear. This is a hack, but it works.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                EventSystem.current.SetSelectedGameObject(InputField.gameObject);
            });
        }

        private void HandleRemoveUser(INotifyDataUser user)
        {
            SelectedUsers.Remove(user);

            OnUserRemoved?.Invoke(user);
        }

        /// <summary>
        /// Binds one selected user to its built entry object, passing on both callbacks.
        /// </summary>
        private class SelectedUserOption : IVelletraElement
        {
            private readonly Action<INotifyDataUser> onRemoveUser;
            private readonly Action<VelletraPointerEvent, InviteMemberSelectedUserEntry> onSelectUser;
            public readonly INotifyDataUser User;

            public SelectedUserOption(INotifyDataUser user, Action<VelletraPointerEvent, InviteMemberSelectedUserEntry> onSelectUser, Action<INotifyDataUser> onRemoveUser)
            {
                User = user;
                this.onRemoveUser = onRemoveUser;
                this.onSelectUser = onSelectUser;
            }

            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<InviteMemberSelectedUserEntry>().Setup(User, onSelectUser, onRemoveUser);
            }
        }

    	/// <summary>
    	/// A click anywhere on the widget puts focus in the text input.
    	/// </summary>
    	public void OnPointerClick(PointerEventData eventData)
    	{
            InputField.Select();
        }
    }
}
