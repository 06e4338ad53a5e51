/*
 * Drives a Unity menu for managing a room's members. It builds a filtered, owner-first, paged
 * member list from the room's live member dictionary, with a role dropdown and a user search as
 * filters. It also copies member data to the clipboard, opens the invite menu, removes every
 * member but the local user, and guards closing while edits are unsaved. Setup wires two chained
 * filters (user id, then role) into a list mapper whose Result feeds pagination. Each mapped
 * SpaceUserOption hands MemberModified to its row entry, so any row edit sets the shared dirty
 * flag that Done clears and TryToClose checks.
 */
namespace Velletra.UI.Content
{
    using Base.Core;
    using Base.Settings;
    using Comm;
    using Comm.Comm.LiveTypes;
    using System.Threading.Tasks;
    using UnityEngine;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using ZalmeRio.Scripts.Misc;
    using Velletra.EngineConnector;
    using TMPro;

    public class ManageSpaceAccessMenu : MenuBindingsAttachment
    {
        /// <summary>
        /// Shared dirty flag: it switches the call-to-action text between "Save" and "Done" and
        /// blocks closing; MemberModified sets it and Done clears it.
        /// </summary>
        private readonly ISetting<bool> menuDirty = new Setting<bool>(false);
        /// <summary>
        /// Null or empty means no user filter; an autocomplete selection sets it and
        /// SearchTextUpdated clears it when the field goes blank.
        /// </summary>
        private readonly ISetting<string> searchedUserId = new Setting<string>();
        private readonly Setting<string> userGroupFilter = new Setting<string>();
        [SerializeField] private MembersAutocompleteWidgetHandler autoCompleteUserWidget;
        [SerializeField] private PaginationComponentBindings pagination;
        [SerializeField, Space] private TMP_InputField autoCompleteSearchField;
        [SerializeField] private MembersAutocompleteTextHandler autoCompleteUserSearchText;

        private IContextAccessor context;
        private Comm.Comm.NotifyApi.INotifyDataRoom roomData;
        private NotifyDictionaryListMapper<string, Comm.Comm.NotifyApi.INotifyDataRoomMember, SpaceUserOption> mapper;
        private Setting<string> currentRole;

        /// <summary>
        /// Key of the "All Roles" dropdown entry; while the current role equals it, the role filter
        /// passes every member.
        /// </summary>
        private const string DefaultAllRolesOption = "DefaultRole";

        /// <summary>
        /// Set once the user picks discard in the unsaved-changes dialog, so later close checks
        /// pass without asking again; nothing resets it.
        /// </summary>
        private bool actuallyClose = false;


        public void Setup(IContextAccessor context, Comm.Comm.NotifyApi.INotifyDataRoom roomData)
        {
            this.context = context;
            this.roomData = roomData;
            // A fresh role setting starting at the all-roles key, so every member shows until a
            // role is picked.
            currentRole = new Setting<string>(DefaultAllRolesOption);
            
            dropdownItemLists["Roles"] = GetRoles();
            dropdownValues["CurrRole"] = currentRole;
            
            string userIdForDebugging = roomData.OwnerId;
            Debug.Log($"Room Owner Id: {userIdForDebugging}");
            
            // First filter stage: the predicate factory receives the search value, and an empty
            // value passes all members; otherwise only the member whose UserId matches passes.
            var userIdFiltered =
                new NotifyDictionaryFiltererDynamicWrapper<string, Comm.Comm.NotifyApi.INotifyDataRoomMember, string>(
                    roomData.Members,
                    (s, entry, hook) => Array.Empty<IDisposable>(),
                    searchedUserId,
                    (str) => (s, ile) => string.IsNullOrEmpty(str) || ile.UserId == searchedUserId.Value);
            // Chained on the first stage's Result, so a member must pass both the user and the
            // role filter to reach the mapper.
            var roleFiltered =
                new NotifyDictionaryFiltererDynamicWrapper<string, Comm.Comm.NotifyApi.INotifyDataRoomMember, string>(
                    userIdFiltered.Result,
                    (s, entry, hook) => Array.Empty<IDisposable>(),
                    currentRole,
                    (str) => (s, ile) => str == DefaultAllRolesOption || ile.Roles.Keys.Contains(currentRole.Value));

            // Negating the bool comparison puts owners first: Compare(true, false) is 1, negated
            // to -1, so the owner sorts ahead of a non-owner.
            mapper = new NotifyDictionaryListMapper<string, Comm.Comm.NotifyApi.INotifyDataRoomMember, SpaceUserOption>(
                roleFiltered.Result,
                (s, ile) => new SpaceUserOption(ile.User.Value, roomData, MemberModified),
                (a, b) => -Comparer<bool>.Default.Compare(IsOwner(a.User), IsOwner(b.User)));
            // Ties all three live wrappers to this component's destruction.
            DisposableDestructionHelpers.DisposeOnDestroy(mapper, this);
            DisposableDestructionHelpers.DisposeOnDestroy(userIdFiltered, this);
            DisposableDestructionHelpers.DisposeOnDestroy(roleFiltered, this);
            
            // The same header setting is shared by both autocomplete handlers.
            userGroupFilter.Value = "All Members";
            changeableStrings["UserGroupFilter"] = userGroupFilter;

            autoCompleteUserSearchText.AutocompleteOptionalHeader = userGroupFilter;
            autoCompleteUserWidget.AutocompleteOptionalHeader = userGroupFilter;
            
            elementLists["Members"] = pagination.Setup(mapper.Result);

            // Set Title based on device & room data
            if ((DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone) ||
                (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown))
            {
                strings["PrimaryHeader"] = roomData.Name.Translating(n => $"\"{n}\" Access");
            }
            else
            {
                strings["PrimaryHeader"] = roomData.Name.Translating(n => $"Manage Space Access: \"{n}\"");
            }
            // Counts the mapped list after filtering, so with a role selected that matches three
            // members it reads "Members (3)".
            strings["MembersCountHeader"] = mapper.Result.CountSetting.Translating(c => $"Members ({c})");
            strings["CTAButtonText"] = menuDirty.Translating(dirty => dirty ? "Save" : "Done");
            bools["MenuDirty"] = menuDirty;
            
            CanCloseFunc = TryToClose;

            autoCompleteUserWidget.OnUserSelected += OpenSendMenu;
            autoCompleteUserSearchText.OnUserSelected += AutocompleteSearchField;
            
            // Removes both handlers on destroy, so the widgets never call into a destroyed menu.
            this.ExecOnDestroy(() =>
            {
                autoCompleteUserWidget.OnUserSelected -= OpenSendMenu;
                autoCompleteUserSearchText.OnUserSelected -= AutocompleteSearchField;
            });
        }

        /// <summary>
        /// Treats a user as owner when any of their roles in this room is a known role whose
        /// Applications lack Engine; FirstOrDefault yields null when none qualifies, which gives
        /// false.
        /// </summary>
        private bool IsOwner(Comm.Comm.NotifyApi.INotifyDataUser user)
        {
            var userRoles = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(user.Id, roomData.Id);
            var allRoles = Singletons.NotifyController().Notify.RolesSystem.AllRoles;

            return !string.IsNullOrEmpty(userRoles.RolesHash.Keys.FirstOrDefault(r => allRoles.ContainsKey(r) && !allRoles[r].Applications.Contains(Role.Types.Application.Engine)));
        }
        
        private void Start()
        {
            DoInitializeAutocomplete();
        }

        /// <summary>
        /// Picking a user in the search field filters the list to that user's id and shows their
        /// display name in the field.
        /// </summary>
        private void AutocompleteSearchField(Comm.Comm.NotifyApi.INotifyDataUser user)
        {
            searchedUserId.Value = user.Id;
            autoCompleteSearchField.text = user.ResolveDisplayName();
        }

        /// <summary>
        /// Ignores the passed user and invites the widget's whole SelectedUsers list, copied with
        /// ToList. Phone and Unknown devices set up an invite menu already in the scene; other
        /// devices spawn it as a popup and set it up in the creation callback.
        /// </summary>
        private void OpenSendMenu(Comm.Comm.NotifyApi.INotifyDataUser user)
        {
            Debug.Log("OpenSend Menu triggered");
            NotifyList<Comm.Comm.NotifyApi.INotifyDataUser> ac = autoCompleteUserWidget.SelectedUsers;
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone ||
                DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            {
                Debug.Log("OpenSend Menu Mobile start");
                FindObjectOfType<SendMemberInvitesMenu>().Setup(context, roomData, ac.ToList());
                Debug.Log("OpenSend Menu Mobile mid");
                FindObjectOfType<ManageSpaceAccessMobileUI>().EnableRoleBox();
                Debug.Log("OpenSend Menu Mobile finish");
                return;
            }
            Debug.Log("OpenSend Menu Desktop");
            context.Get<IPopupPlacer>()
                .CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Send Invite Members Menu"), true, true, go => go.GetComponent<SendMemberInvitesMenu>().Setup(context, roomData, ac.ToList()));
        }

        /// <summary>
        /// The all-roles entry comes first, followed by enabled Engine roles in UiOrder order, each
        /// keyed by its role key and labelled with its Name.
        /// </summary>
        private NotifyList<DropdownOption> GetRoles()
        {
            NotifyList<DropdownOption> options = new NotifyList<DropdownOption>();

            options.Add(new DropdownOption(DefaultAllRolesOption, "All Roles"));
            foreach (var role in Singletons.NotifyController().Notify.RolesSystem.AllRoles
                         .Where(r => r.Value.Applications.Contains(Role.Types.Application.Engine) && r.Value.Enabled)
                         .OrderBy(r => r.Value.UiOrder()))
                options.Add(new DropdownOption(role.Key, role.Value.Name));

            return options;
        }

        /// <summary>
        /// The role value is ignored: any change from a row marks the menu dirty.
        /// </summary>
        private void MemberModified(string newRole)
        {
            menuDirty.Value = true;
        }

        /// <summary>
        /// Only a blank field clears the user filter; typing does not set it, only an autocomplete
        /// selection does.
        /// </summary>
        public void SearchTextUpdated(string newValue)
        {
            if (string.IsNullOrWhiteSpace(newValue)) { searchedUserId.Value = ""; }
        }

        public void Done()
        {
            // Passing true includes inactive children, so entries that are not currently shown are
            // applied too.
            foreach (var entry in gameObject.GetComponentsInChildren<InviteMembersEntry>(true))
            {
                entry.ApplyIfUpdated();
            }
            // Cleared before closing, so the dirty check in TryToClose lets the popups close
            // without a prompt.
            menuDirty.Value = false;
            
            context.Get<IPopupPlacer>().CloseAllPopups();
        }

        public void CopyMemberName()
        {
            var names = new StringBuilder();
            foreach (var member in roomData.Members)
            {
                // One public identifier per line.
                names.Append(member.Value.User.Value.ResolvePublicIdentifier());
                names.AppendLine();
            }

            HelperFunctions.CopyTextToClipboard(names.ToString());
        }

        public void CopyMemberEmails()
        {
            var emails = new StringBuilder();
            foreach (var member in roomData.Members)
            {
                // A null member, user or value adds only the ";" separator.
                emails.Append(member.Value?.User?.Value?.ResolvePublicIdentifier() + ";");
            }

            // Drops the trailing separator, turning "a;b;" into "a;b".
            emails.Remove(emails.Length - 1, 1);
            HelperFunctions.CopyTextToClipboard(emails.ToString());
        }

        public void CopyMemberLink()
        {
            // The join link is the portal endpoint root, then "/join/", then the room id.
            HelperFunctions.CopyTextToClipboard(UserSettings.Instance.UserPortalServerEndpointRoot + $"/join/" + roomData.Id);
        }
        
        public void Cancel(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().TryClosingTopPopup();
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone ||
                DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
            {
                StoreMobileReference.TurnOffCavEventSystem();
            }
        }

        public void RemoveAllUsers()
        {
            // DoRemoveAllUsers is passed as the dialog's confirm action.
            DialogHelper.Create.YesOrNo(context, "removeusers", "Remove all members?", "The members will no longer have access to this space, and it will no longer appear in their Spaces library.", "Remove", "Cancel", DoRemoveAllUsers);
        }

        /// <summary>
        /// Skips the local user; if no user is connected the id is null and no member is excluded
        /// by it. An empty list returns without sending a request, and failures are logged and
        /// rethrown.
        /// </summary>
        private async void DoRemoveAllUsers()
        {
            var localUserId = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id;
            var usersToRemove = roomData.Members.Where(member => member.Value.UserId != localUserId)
                .Select(member => member.Value.UserId).ToList();
            
            if (usersToRemove.Count == 0) { return; }

            try
            {
                await RestCommunicationHelpers.RemoveUsersFromRoom(roomData.Id, usersToRemove);
            }
            catch (Exception e)
            {
                DebugOutput.Error($"Failed to remove users from room " + e);
                throw;
            }
        }

        private void CreateUnsavedPopup(IContextAccessor c, Action cancel, Action discard)
        {
            // Desktop contexts get a screen-level dialog; other contexts get a dialog placed
            // through the given accessor.
            if (context.IsDesktop())
                DialogHelper.CreateFor.Screen.DiscardUnsavedChanges("unsavedChanges", cancel, discard);
            else
                DialogHelper.Create.DiscardUnsavedChanges(c, "unsavedChanges", cancel, discard);
        }

        /// <summary>
        /// Returns false while dirty and shows the discard dialog instead. Cancel closes only the
        /// dialogs, leaving the menu open. Discard sets actuallyClose and then closes the dialogs
        /// and popups, so the next check returns true.
        /// </summary>
        private bool TryToClose(IContextAccessor c)
        {
            if (!menuDirty.Value) { return true; }
            if (actuallyClose) { return true; }
            
            if (menuDirty.Value)
            {
                CreateUnsavedPopup(c, () => c.Get<IDialogPlacer>().CloseAllDialogs(), () =>
                {
                    actuallyClose = true;

                    c.Get<IDialogPlacer>().CloseAllDialogs();
                    c.Get<IPopupPlacer>().CloseAllPopups();
                });

                return false;
            }
            
            return true;
        }

        /// <summary>
        /// The body has no await, so it finishes synchronously; Start discards the returned Task.
        /// </summary>
        private async Task DoInitializeAutocomplete()
        {
            autoCompleteUserWidget.SetupViaNotify();
            autoCompleteUserSearchText.SetupViaNotify();
        }
    }

    /// <summary>
    /// List element for one member: it holds the user, the room and the modification callback until
    /// its GameObject is built.
    /// </summary>
    public class SpaceUserOption : IVelletraElement
    {
        public readonly Comm.Comm.NotifyApi.INotifyDataUser User;

        private readonly Comm.Comm.NotifyApi.INotifyDataRoom roomData;
        private readonly Action<string> memberModified;
        public SpaceUserOption(Comm.Comm.NotifyApi.INotifyDataUser user, Comm.Comm.NotifyApi.INotifyDataRoom roomData, Action<string> memberModified)
        {
            User = user;
            this.roomData = roomData;
            this.memberModified = memberModified;
        }
        
        public void ElementBuilt(GameObject element)
        {
            // Expects an InviteMembersEntry on the built element and hands it the callback that
            // marks the menu dirty.
            element.GetComponent<InviteMembersEntry>().Setup(User, roomData, memberModified);
        }
    }
}
