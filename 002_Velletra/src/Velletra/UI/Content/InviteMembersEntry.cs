/*
 * A list row for one room member. Setup fills the bound name, email, visit and role values from
 * the member's roles and the connected user's roles. It also decides whether the role dropdown is
 * read-only. Picking a dropdown value only records a pending role update or removal and reports it
 * through the callback. The REST calls run later, from ApplyIfUpdated or at once from the remove
 * button. Setup must run first, because ApplyIfUpdated and the handlers use the room, user and
 * role fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class InviteMembersEntry : MenuBindingsAttachment
    {
        private INotifyDataUser user;
        private INotifyDataRoom roomData;
        private Action<string> memberModified;

        private Setting<string> currentRole;

        /// <summary>
        /// Pending actions. CurrentRoleChanged keeps these two exclusive, but RemoveUser_OnClick
        /// sets only removeUser, so both can be true at once.
        /// </summary>
        private bool updateRole;
        private bool removeUser;

        public void Setup(INotifyDataUser user, INotifyDataRoom roomData, Action<string> memberModified)
        {
            this.user = user;
            this.roomData = roomData;
            this.memberModified = memberModified;

            GetComponentInChildren<ProfileImageDisplay>().UpdateUser(user);

            string dispName = "";
            // When no user is connected, the right side is null and the row is treated as another
            // member.
            if (user.Id.Equals(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id))
            {
                dispName = $"{user.ResolveDisplayName()} <b>(you)</b>";
            }
            else
            {
                dispName = user.ResolveDisplayName();
            }

            strings["Name"] = new Setting<string>(dispName);
            // When screen names serve as the user identifier, the email line is left blank.
            strings["Email"] = new Setting<string>(AppInfo.useScreenNameAsUserIdent ? "" : user.Email);

            // Follows the member's LastAccess, so this becomes true once it holds a value and
            // updates as it changes.
            bools["VisitedRoom"] = roomData.Members[user.Id].LastAccess.Translating(d => d != null);
            bools["CanRemove"] = new Setting<bool>(user.Id != Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id);

            // Three role sets are looked up: the member's roles in the "client" context, and the
            // connected user's roles in this room and in "client".
            var orgRoleHash = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(user.Id, "client");
            var adminRoleHash = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id, roomData.Id);
            var adminOrgRoleHash = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id, "client");

            var orgRoleResult = RoleHelpers.ResolvePermissionLevelOfHash(orgRoleHash);
            var orgRolePermissionLevel = orgRoleResult.A;
            // Each resolution gives a level plus a disposable, and the disposable lives until this
            // component is destroyed.
            DisposableDestructionHelpers.DisposeOnDestroy(orgRoleResult.B, this);
            var adminRoleResult = RoleHelpers.ResolvePermissionLevelOfHash(adminRoleHash);
            var adminRolePermissionLevel = adminRoleResult.A;
            DisposableDestructionHelpers.DisposeOnDestroy(adminRoleResult.B, this);
            var adminOrgRoleResult = RoleHelpers.ResolvePermissionLevelOfHash(adminOrgRoleHash);
            var adminOrgRolePermissionLevel = adminOrgRoleResult.A;
            DisposableDestructionHelpers.DisposeOnDestroy(adminOrgRoleResult.B, this);

            var rolesHash = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(user.Id, roomData.Id);
            ICollection<string> roles = rolesHash.RolesHash.Keys;

            // The dropdown offers roles up to the lowest of the three levels. For example, levels
            // 3, 5 and 4 allow roles with level 3 or lower.
            var availableRoles = GetRoles(Math.Min(orgRolePermissionLevel.Value, Math.Min(adminRolePermissionLevel.Value, adminOrgRolePermissionLevel.Value)));

            Debug.Log($"All roles for {user.ResolveDisplayName()} in room {roomData.Id} with level min({orgRolePermissionLevel.Value},{adminRolePermissionLevel.Value}): {string.Join(",", availableRoles.Select(r => r.Name))}");

            // The current role is the first key in the member's room roles, taken before the
            // UI-order sort below. It is the empty string when the member has no room role.
            var currRole = roles.FirstOrDefault() ?? "";
            // The member holds a role that this viewer cannot assign, such as one above the level
            // limit.
            var roleIsReadonly = currRole != "" && !availableRoles.Any(availrole => availrole.Id == currRole);

            var allRoles = Singletons.NotifyController().Notify.RolesSystem.AllRoles;
            // Role ids missing from AllRoles sort last by key 100000.
            roles = roles.OrderBy(r => allRoles.ContainsKey(r) ? RoleHelpers.UiOrder(allRoles[r]) : 100000).ToList();

            // A role belonging to the Core application also locks the dropdown.
            roleIsReadonly = roleIsReadonly || roles.Any(r => allRoles.ContainsKey(r) && allRoles[r].Applications.Contains(Comm.Comm.LiveTypes.Role.Types.Application.Core));

            // The connected user cannot change their own role once they have one.
            if (user.Id.Equals(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id) && roles.Any())
            {
                roleIsReadonly = true;
            }

            var allRoleNames = string.Empty;
            foreach (var role in roles)
            {
                if (allRoles.ContainsKey(role))
                {
                    allRoleNames += "(" + role + ")" + allRoles[role].Name + ",";
                }
            }

            Debug.Log($"User ({user.Id}) {user.ResolvedDisplayName().Value} has roles {allRoleNames}");

            bools["HasReadonlyRole"] = new Setting<bool>(roleIsReadonly);
            // The name shows "Unknown" when the role is editable or its id is not in AllRoles.
            strings["ReadonlyRoleName"] = new Setting<string>(roleIsReadonly && allRoles.ContainsKey(currRole) ? allRoles[currRole].Name : "Unknown");
            currentRole = new Setting<string>(currRole);

            //Roles
            dropdownValues["CurrRole"] = currentRole;
            dropdownItemLists["Roles"] = availableRoles;

            currentRole.ChangedEvent += CurrentRoleChanged;

            // The handler is removed on destroy, so a later change to currentRole no longer
            // reaches this row.
            this.ExecOnDestroy(() =>
            {
                currentRole.ChangedEvent -= CurrentRoleChanged;
            });
        }

        public void ApplyIfUpdated()
        {
            // Both flags can be set, and then both calls start. They are not awaited, so they run
            // side by side.
            if (updateRole)
            {
                UpdateUserRole();
            }

            if (removeUser)
            {
                DoRemoveUser();
            }
        }

        /// <summary>
        /// Failures are logged here instead of being thrown, since no caller awaits this async void
        /// method.
        /// </summary>
        public async void UpdateUserRole()
        {
            try
            {
                await ZalmeRio.Scripts.Misc.RestCommunicationHelpers.UpdateUserRole(roomData.Id, user.Id, currentRole.Value);
            }
            catch (Exception e)
            {
                DebugOutput.Error($"Updating user role failed: {e}");
            }
        }


        private async void DoRemoveUser()
        {
            try
            {
                Debug.Log("Removing User!!! "+ user.ResolveDisplayName());
                // Only this member is removed, using a one-item list.
                await ZalmeRio.Scripts.Misc.RestCommunicationHelpers.RemoveUsersFromRoom(roomData.Id, new List<string>() { user.Id });
            }
            catch (Exception e)
            {
                DebugOutput.Error($"User removal from space failed: {e}");
            }
        }

        public void RemoveUser_OnClick()
        {
            removeUser = true;
            // A role change that is still pending is also sent, because ApplyIfUpdated checks
            // updateRole first.
            ApplyIfUpdated();
        }

        private void CurrentRoleChanged(string newValue, string oldValue)
        {
            // This matches the "remove" option added by GetRoles, and any value that starts with
            // "remove" in any letter case. The row is hidden and the pending action becomes a
            // removal.
            if (newValue.ToLowerInvariant().StartsWith("remove"))
            {
                updateRole = false;
                removeUser = true;
                gameObject.SetActive(false);
            }
            else
            {
                updateRole = true;
                removeUser = false;
            }

            // The callback gets the raw selected value both for a removal and for a role change.
            memberModified?.Invoke(newValue);
        }

        /// <summary>
        /// Only enabled roles of the ZalmeRio application at or below the given level are listed,
        /// in UI order; "Remove Member" is always appended last.
        /// </summary>
        private static NotifyList<DropdownOption> GetRoles(int orgRolePermissionLevel)
        {
            var ret = new NotifyList<DropdownOption>();

            // The level check is inclusive, so with a limit of 3 a role with level 3 is listed.
            var validRoles = Singletons.NotifyController().Notify.RolesSystem.AllRoles.Where(
                r => r.Value.Applications.Contains(Comm.Comm.LiveTypes.Role.Types.Application.ZalmeRio) && r.Value.Enabled && RoleHelpers.PermissionLevel(r.Value) <= orgRolePermissionLevel);
            foreach (var role in validRoles.OrderBy(r => RoleHelpers.UiOrder(r.Value)))
            {
                ret.Add(new DropdownOption(role.Key, role.Value.Name));
            }

            // The "remove" id is the value that CurrentRoleChanged looks for.
            ret.Add(new DropdownOption("remove", "Remove Member"));
            return ret;
        }
    }
}
