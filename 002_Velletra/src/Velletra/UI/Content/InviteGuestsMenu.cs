/*
 * Drives the invite-guests dialog. Setup binds the header, the role dropdown and a paginated list
 * of users selected in the email autocomplete handler, and it wires the close check. Selecting or
 * removing users marks the menu dirty and refreshes the scrollbar flag a frame later. Send posts
 * the emails with the chosen role and opens a success popup, while CreateGuestLinkOnly opens the
 * codes menu for that role instead. TryToClose uses the dirty flag to ask before discarding.
 */
using System;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.UI;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class InviteGuestsMenu : MenuBindingsAttachment
    {
        private IContextAccessor context;
        private INotifyDataRoom roomData;
        private NotifyList<DropdownOption> allRoles;
        private bool actuallyClose;
        private readonly Setting<string> selectedRole = new Setting<string>();
        private readonly Setting<bool> menuDirty = new Setting<bool>(false);

        private readonly Setting<bool> scrollRectVisible = new Setting<bool>(false);
        [UnityEngine.SerializeField] private ScrollRect scrollRect;

        [UnityEngine.SerializeField] private MultiEmailTextAutocompleteHandler userSelectionHandler;

        [UnityEngine.SerializeField] private PaginationComponentBindings pagination;

        public void Setup(IContextAccessor context, INotifyDataRoom roomData)
        {
            this.context = context;
            this.roomData = roomData;

            strings["PrimaryHeader"] = roomData.Name.Translating(n => $"Invite Guests: \"{n}\"");
            bools["HasSelectedUsers"] =
                userSelectionHandler.SelectedUsers.CountSetting.Translating(c => c > 0);

            bools["ScrollRectVisible"] = scrollRectVisible;

            // Closing is routed through TryToClose so that a dirty menu asks before it goes.
            CanCloseFunc = TryToClose;
            this.allRoles = GetRoles();

            void SelectFirstRoleAsDefault()
            {
                selectedRole.Value = this.allRoles.FirstOrDefault()?.Id;
            }

            // Both change callbacks reset the selection to the first role, so the default follows
            // the list; with no roles the selected Id becomes null and HasSelectedRole turns
            // false.
            this.allRoles.BindAll((item) => SelectFirstRoleAsDefault(), (item) => SelectFirstRoleAsDefault());

            dropdownValues["CurrRole"] = selectedRole;
            dropdownItemLists["Roles"] = GetRoles();
            bools["HasSelectedRole"] = selectedRole.Translating(sr => sr != null);

            // Each selected user is translated into an InviteGuestEntry that carries
            // OnUserRemoved, so a row's remove action comes back through this menu.
            var guestList = new NotifyListTranslator<INotifyDataUser, InviteGuestEntry>(userSelectionHandler.SelectedUsers, (u) => new InviteGuestEntry(u, OnUserRemoved));
            elementLists["Guests"] = pagination.Setup(guestList.Result);

            // The menu starts dirty only if users were already selected when it opened.
            menuDirty.Value = userSelectionHandler.SelectedUsers.CountSetting.Translating(c => c > 0).Value;
            
            userSelectionHandler.OnUserSelected += MemberUserSelected;

            this.ExecOnDestroy(() =>
            {
                userSelectionHandler.OnUserSelected -= MemberUserSelected;
            });
        }

        private void Start()
        {
            // The returned task is not awaited; the method has no await, so its body runs here
            // synchronously.
            DoInitializeAutocomplete();
        }

        void OnUserRemoved(INotifyDataUser user)
        {
            userSelectionHandler.RemoveUserFromSelection(user);
            // The menu stays dirty only while at least one user remains selected.
            menuDirty.Value = userSelectionHandler.SelectedUsers.Count > 0;
            // The scrollbar state is read one frame later, after the changed list has had a frame
            // to update, and the read is skipped if the menu was destroyed in the meantime.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (this.NullOrDestroyed()) return;
                scrollRectVisible.Value = scrollRect.verticalScrollbar.gameObject.activeSelf;
            }, "OnUserRemoved");
        }

        void MemberUserSelected(INotifyDataUser user)
        {
            userSelectionHandler.HideWarningMessage();
            menuDirty.Value = true;
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (this.NullOrDestroyed()) return;
                scrollRectVisible.Value = scrollRect.verticalScrollbar.gameObject.activeSelf;
            }, "MemberUserSelected");
        }

        public void CreateGuestLinkOnly(VelletraPointerEvent cpe)
        {
            var role = new RoleData()
            {
                Id = selectedRole.Value,
                Name = allRoles.FirstOrDefault(o => o.Id == selectedRole.Value)?.Name ?? ""
            };

            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Invite Guest Codes Menu"), false,
                true, (go) => { go.GetComponent<InviteGuestCodesMenu>().Setup(context, roomData, role); });
        }

        public void Send(VelletraPointerEvent cpe)
        {
            // An empty selection shows a warning and sends nothing.
            if (userSelectionHandler.SelectedUsers.Count == 0)
            {
                userSelectionHandler.ShowWarningMessage("Enter guest email.");
                return;
            }

            ExecuteInvites(cpe);
        }

        async void ExecuteInvites(VelletraPointerEvent cpe)
        {
            var emails =
                userSelectionHandler.SelectedUsers.Select(user => user.Email).ToList();

            try
            {
                // Every selected email goes out in one request with the single selected role; the
                // success popup opens only if the request completes without throwing.
                await RestCommunicationHelpers.PostJoinCodeInvites(roomData.Id, emails.ToList(),
                    new[] {selectedRole.Value});

                cpe.Context.Get<IPopupPlacer>().CreatePopup(
                    Singletons.UiPrefabLookup().GetUiPrefabByName("Invite Guests Success"),
                    false,
                    true, (go) => { go.GetComponent<InviteGuestsSuccess>().Setup(roomData); });
            }
            catch (Exception e)
            {
                DebugOutput.Error($"Guest invite failed: {e}");
            }

            // This line runs after success and after a logged failure alike, so a later close will
            // not ask to discard.
            menuDirty.Value = false;
        }

        public class RoleData
        {
            public string Id;
            public string Name;
        }

        private NotifyList<DropdownOption> GetRoles()
        {
            // The limit on grantable roles comes from the local user's roles in the client context
            // and in this room; the lower of the two resolved A values is used.
            var roleHash = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(
                Singletons.NotifyController().Notify.LocalUserId.Value, "client");

            var currRoomHash = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(
                Singletons.NotifyController().Notify.LocalUserId.Value, roomData.Id);

            var userPermLevel = RoleHelpers.ResolvePermissionLevelOfHash(roleHash);
            var roomPermLevel = RoleHelpers.ResolvePermissionLevelOfHash(currRoomHash);
                    
            int permlevel =
                Math.Min(userPermLevel.A.Value, roomPermLevel.A.Value);

            var roles = new NotifyList<DropdownOption>();

            // A role qualifies if it is enabled, applies to invites and has a level at or below
            // the limit, with a role that has no level compared as 9000. For example, a client
            // value of 50 and a room value of 30 give a limit of 30, so a level-20 role is listed
            // and a level-40 role is not.
            foreach (var role in Singletons.NotifyController().Notify.RolesSystem.AllRoles
                         .Where(r =>
                             r.Value.Applications.Contains(Role.Types.Application.Invite) &&
                             r.Value.Enabled &&
                             (r.Value.HasLevel ? r.Value.Level : 9000) <=
                             permlevel)
                         .OrderBy(r => r.Value.UiOrder()))
            {
                roles.Add(new DropdownOption(role.Key, role.Value.Name));
            }

            return roles;
        }

        public void Close(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().TryClosingTopPopup();
        }

        static void CreateUnsavedPopup(IContextAccessor c, Action cancel, Action discard)
        {
            DialogHelper.Create.DiscardUnsavedChanges(c, "unsavedChanges", cancel, discard,
                "Discard unsaved changes?", "");
        }

        private bool TryToClose(IContextAccessor c)
        {
            // A clean menu, or one whose discard was already confirmed, closes at once.
            if (!menuDirty.Value)
            {
                return true;
            }

            if (actuallyClose)
            {
                return true;
            }

            if (menuDirty.Value)
            {
                // A dirty menu shows the discard dialog and returns false to hold the close;
                // cancel only closes the dialog.
                CreateUnsavedPopup(c, () => { c.Get<IDialogPlacer>().CloseAllDialogs(); },
                    () =>
                    {
                        // This flag is set before the popups close so that, if that close asks
                        // TryToClose again, it passes instead of reopening the dialog.
                        actuallyClose = true;
                        c.Get<IDialogPlacer>().CloseAllDialogs();
                        c.Get<IPopupPlacer>().CloseAllPopups();
                    });
                return false;
            }

            return true;
        }

        private async Task DoInitializeAutocomplete()
        {
            userSelectionHandler.SetupViaNotify();
        }

        private class InviteGuestEntry : IVelletraElement
        {
            public INotifyDataUser User;
            public Action<INotifyDataUser> OnUserRemoved;

            public InviteGuestEntry(INotifyDataUser user, Action<INotifyDataUser> onUserRemoved)
            {
                User = user;
                OnUserRemoved = onUserRemoved;
            }

            public void ElementBuilt(UnityEngine.GameObject element)
            {
                // This is called with each built row so that the row binds this entry's user and
                // removal callback.
                element.GetComponent<InviteGuestOption>().Setup(User, OnUserRemoved);
            }
        }
    }
}
