/*
 * A menu that invites users to a room with a chosen role and an optional message. Setup wires the
 * user picker, a role dropdown and a close guard. The dropdown is built as a chain: all roles,
 * filtered by the lowest permission level involved plus a "No Role" entry, then sorted by UI
 * order, then turned into options; the chain recomputes whenever the selected users change. Send
 * posts the invite for the selected users' emails. A successful send, or removing the last
 * selected user, switches to the space access popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using ZalmeRio.Scripts.Misc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
	public class SendMemberInvitesMenu : MenuBindingsAttachment
	{
		[SerializeField] private MembersAutocompleteWidgetHandler userSelectionHandler;
		[SerializeField] private TMP_InputField autocompleteInputField;
		
		/// <summary>
		/// Set true in Setup and on each user removal and never cleared, so TryToClose asks for
		/// confirmation unless actuallyClose has been set.
		/// </summary>
		private readonly ISetting<bool> menuDirty = new Setting<bool>();
		private readonly Setting<string> inviteMessage = new Setting<string>();
		private readonly Setting<bool> sendInviteMessage = new Setting<bool>(false);
		private readonly Setting<string> selectedRole = new Setting<string>();
		
		private IContextAccessor context;
		private INotifyDataRoom roomData;

		public void Setup(IContextAccessor context, INotifyDataRoom roomData, List<INotifyDataUser> selectedUsers)
		{
			this.context = context;
			this.roomData = roomData;

			// On desktop the input field is focused one frame later; the destroyed check covers a
			// menu closed in the meantime.
			if (context.IsDesktop())
			{
				Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
				{
					if (!this.NullOrDestroyed())
					{
						autocompleteInputField.Select();
					}
				}, nameof(Setup));
			}

			// Receives the lowest permission level among the logged-in user's room and client
			// levels and every selected user's client level; the role filter reads it.
			var minOrgRole = new Setting<int>(0);
			var userRoles = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(
				Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id,
				roomData.Id);
			var orgRoles = Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(
				Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id, "client");

			var loggedInUserPermLvl = RoleHelpers.ResolvePermissionLevelOfHash(userRoles);
			// The B part of each resolved pair is tied to this component's destruction.
			loggedInUserPermLvl.B.DisposeOnDestroy(this);
			var loggedInUserOrgPermLvl = RoleHelpers.ResolvePermissionLevelOfHash(orgRoles);
			loggedInUserOrgPermLvl.B.DisposeOnDestroy(this);
			
			Action determineMinOrgRole = () =>
			{
				// For example, own levels 3 and 5 with selected users at 2 and 4 give a minimum of
				// 2.
				var min = Math.Min(loggedInUserPermLvl.A.Value, loggedInUserOrgPermLvl.A.Value);
				foreach (var user in userSelectionHandler.SelectedUsers)
				{
					var pair = RoleHelpers.ResolvePermissionLevelOfHash(Singletons.NotifyController().Notify.ContextualRoles.GetRolesForContext(user.Id, "client"));
					pair.B.DisposeOnDestroy(this);
					
					if (min > pair.A.Value)
						min = pair.A.Value;
				}
				
				minOrgRole.Value = min;
			};

			// Reruns on both callbacks of SelectedUsers, so the minimum is recomputed when users
			// are added or removed.
			userSelectionHandler.SelectedUsers.BindAll(_ => determineMinOrgRole(), _ => determineMinOrgRole());

			// Applicable, min lvl role valid dictionary
			var rolesResolvedWithEnabled = new NotifyDictionaryFiltererDynamicWrapper<string, Role, int>(
				Singletons.NotifyController().Notify.RolesSystem.AllRoles,
				(_, _, _) => Array.Empty<IDisposable>(),
				minOrgRole,
				minLvl => (_, entry) =>
					entry.Applications.Contains(Role.Types.Application.Space) &&
					entry.Enabled &&
					(int)entry.PermissionLevel() <= minLvl);
			((IDictionary<string, Role>)rolesResolvedWithEnabled.Result).Add("", new Role
			{
				Applications = { Role.Types.Application.Space },
				Description = "No Role",
				Enabled = true,
				Id = "",
				Name = "No Role",
				Tags = { new Role.Types.Tag
				         {
					         Key = "system:ui-order", Value = "0"
				         }
				}
			});
			// The filter keeps roles that apply to Space, are enabled and have a level no higher
			// than minOrgRole; with a minimum of 2, levels 0 to 2 remain. The empty-id "No Role"
			// entry is added straight into the result.
			rolesResolvedWithEnabled.DisposeOnDestroy(this);

			// Sorted by ordering
			var rolesOrdered = new NotifyDictionaryListMapper<string, Role, Role>(rolesResolvedWithEnabled.Result, (_, r) => r, (a, b) => a.UiOrder().CompareTo(b.UiOrder()));
			rolesOrdered.DisposeOnDestroy(this);
			
			// Roles as readonly setting
			var translater = new NotifyListTranslator<Role, DropdownOption>(rolesOrdered.Result, r => new DropdownOption(r.Id, r.Name));

			void SelectFirstRoleAsDefault()
			{
				// The value is null when the list is empty, which makes HasSelectedRole false.
				this.selectedRole.Value = translater.Result.FirstOrDefault()?.Id;
			}
			
			// Any change to the option list resets the choice to the first entry, so a role the
			// user picked is replaced.
			translater.Result.BindAll(_ => SelectFirstRoleAsDefault(), _ => SelectFirstRoleAsDefault());

			changeableStrings["InviteMessage"] = inviteMessage;
			changeableBools["SendNotification"] = sendInviteMessage;
			// The same setting is exposed both editable and read-only.
			bools["SendNotification"] = sendInviteMessage;

			// Currently selected role
			selectedRole.Value = translater.Result.FirstOrDefault()?.Id;
			dropdownValues["CurrRole"] = selectedRole;

			dropdownItemLists["Roles"] = translater.Result;

			bools["HasSelectedRole"] = selectedRole.Translating(sr => sr != null);

			// Fills the picker only after the bindings and role chain exist.
			userSelectionHandler.Populate(selectedUsers);
			menuDirty.Value = true;
			CanCloseFunc = TryToClose;

			userSelectionHandler.OnUserRemoved += UserRemovedFromSelection;
			// The handler is removed on destroy so the picker stops calling into this menu.
			DisposableDestructionHelpers.ExecOnDestroy(this, () => userSelectionHandler.OnUserRemoved -= UserRemovedFromSelection);
		}

		private void Start()
		{
			DoInitializePossibleUsersList();
		}

		private void UserRemovedFromSelection(INotifyDataUser user)
		{
			// Removing one of several users keeps the menu dirty; removing the last one returns
			// to the access menu.
			if (userSelectionHandler.HasSelectedUsers)
			{
				menuDirty.Value = true;
				return;
			}
			else
			{
				OpenManageSpaceAccessMenu(context);
			}
		}

		private static void CreateUnsavedPopup(IContextAccessor c, Action cancel, Action discard)
		{
			DialogHelper.Create.DiscardUnsavedChanges(c, "unsavedChanges", cancel, discard, "Discard unsaved changes?", "");
		}

		private bool actuallyClose;

		/// <summary>
		/// Returns true to allow the close. When dirty, it shows the discard popup and returns
		/// false. Cancel only closes the dialog; discard sets actuallyClose first, so the close
		/// request it triggers passes.
		/// </summary>
		private bool TryToClose(IContextAccessor c)
		{
			// NOT DIRTY FOR CLOSE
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
				CreateUnsavedPopup(c, () =>
				{
					//Close unsaved thing
					c.Get<IDialogPlacer>().CloseAllDialogs();
				}, () =>
				{
					//Completely close
					actuallyClose = true;
					c.Get<IDialogPlacer>().CloseAllDialogs();
					c.Get<IPopupPlacer>().CloseAllPopups();
				});
				return false;
			}

			return true;
		}

		public void Send()
		{
			// Without selected users nothing is sent.
			if (!userSelectionHandler.HasSelectedUsers)
			{
				return;
			}
			ExecuteInvites();
		}

		/// <summary>
		/// Async void: a failure is logged and shown in a dialog; the access menu is reopened only
		/// when the invite succeeded.
		/// </summary>
		private async void ExecuteInvites()
		{
			// Emails are taken before the await, so selection changes during the request do not
			// affect this send.
			var emails = userSelectionHandler.SelectedUsers.Select(user => user.Email).ToList();
            
			try
			{
				// The message is included only when SendNotification is on; otherwise an empty
				// string is posted.
				if (sendInviteMessage.Value)
				{
					await RestCommunicationHelpers.PostInvite(
						roomData.Id,
						emails.ToList(),
						selectedRole.Value,
						(string)inviteMessage);
				}
				else
				{
					await RestCommunicationHelpers.PostInvite(
						roomData.Id,
						emails.ToList(),
						selectedRole.Value,
						"");
				}
			}
			catch (Exception e)
			{
				DebugOutput.Error($"Invite failed: {e}");
				// The menu stays open with its selection, so the user can send again.
				DialogHelper.Create.OkMessage(context, "okmsg", "Invite Failed", "Failed to send invites.", 0);
				return;
			}

			// Reached only when PostInvite did not throw.
			OpenManageSpaceAccessMenu(context);
		}

		public void BackToManageSpaceMenu(VelletraPointerEvent cpe)
		{
			OpenManageSpaceAccessMenu(cpe.Context);
		}

		public void Cancel(VelletraPointerEvent cpe)
		{
			cpe.Context.Get<IPopupPlacer>().TryClosingTopPopup();
		}

		private void OpenManageSpaceAccessMenu(IContextAccessor c)
		{
			// The new menu is set up with the stored context and room; c only supplies the popup
			// placer.
			c.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Manage Space Access Menu"),
				false,
				true,
				go => go.GetComponent<ManageSpaceAccessMenu>().Setup(context, roomData));
		}

		private async Task DoInitializePossibleUsersList()
		{
			userSelectionHandler.SetupViaNotify();
		}
	}
}
