/*
 * Configures the context menu of one space tile. Setup stores the room data and rename callback,
 * publishes live permission flags for renaming, duplicating, inviting members and inviting guests,
 * and sets the archive button's label. Every policy handle is tied to this component's
 * destruction. The actions rename through the callback, toggle the archive state over REST, or
 * open invite, duplicate and manage-access popups in the pointer event's context.
 */
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.UI;
using Velletra.UI.Content;
using UnityEngine;

namespace Contexts
{
    public class ContextMenuSpaceTileBindings : MenuBindingsAttachment
    {
        public void Setup(ListableRoomData lrd, System.Action<VelletraPointerEvent> onRename)
        {
            this.lrd = lrd;
            onRenameSelected = onRename;

            var renamePolicyHandle = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:renameSpace", lrd.RoomId);
            this.DisposeOnDestroy(renamePolicyHandle);
            this.bools["CanRename"] = renamePolicyHandle.LiveValue;

            var createSpacePolicyHandle = RoleAndPermissionHelpers.EvaluateClientPolicy("org:createSpace");
            this.DisposeOnDestroy(createSpacePolicyHandle);
            var duplicateSpacePolicyHandle = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:duplicateSpace", lrd.RoomId);
            this.DisposeOnDestroy(duplicateSpacePolicyHandle);
            // Duplicating requires both the client-wide create-space policy and this room's
            // duplicate policy, combined as a live AND.
            this.bools["CanDuplicate"] = HelperFunctions.AndSetting(createSpacePolicyHandle.LiveValue, duplicateSpacePolicyHandle.LiveValue);

            var invitePolicyHandle = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:inviteMembers", lrd.RoomId);
            this.DisposeOnDestroy(invitePolicyHandle);
            this.bools["CanInvite"] = invitePolicyHandle.LiveValue;

            var inviteGuestPolicyHandle = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:inviteGuests", lrd.RoomId);
            this.DisposeOnDestroy(inviteGuestPolicyHandle);
            this.bools["CanInviteGuests"] = inviteGuestPolicyHandle.LiveValue;

            // The label names the action the Archive button will take, so an archived room shows
            // "Unarchive".
            strings["IsArchived"] = lrd.Archived.Translating(archived => archived ? "Unarchive" : "Archive");
        }

        private ListableRoomData lrd;
        private System.Action<VelletraPointerEvent> onRenameSelected;

        public void Rename(VelletraPointerEvent cpe)
        {
            // A null callback makes Rename do nothing.
            onRenameSelected?.Invoke(cpe);
        }

        public void Archive(VelletraPointerEvent cpe)
        {
            // Inverts the current archived state: archived rooms are unhidden and other rooms are
            // hidden.
            ExecuteArchiveAction(!lrd.Archived.Value);
        }

        public void Invite(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>()
                .CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Invite Guests Menu"), false, true, go =>
                {
                    go.GetComponentInChildren<InviteGuestsMenu>().Setup(cpe.Context, lrd.RoomData);
                });
        }

        public void Duplicate(VelletraPointerEvent cpe)
        {
            var ctx = cpe.Context;
            cpe.Context.Get<IPopupPlacer>()
                .CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Duplicate Space Menu"), false, true, go =>
                {
                    // The suggested name for the copy is the current room name prefixed with
                    // "Duplicate: ".
                    go.GetComponentInChildren<DuplicateMenuBindings>().Setup(ctx, lrd.RoomName.Value, lrd.RoomId, "Duplicate: " + lrd.RoomName.Value);
                });
        }

        public void ManageAccess(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Manage Space Access Menu"), false, true,
                go =>
                {
                    var ms = go.GetComponent<ManageSpaceAccessMenu>();
                    ms.Setup(cpe.Context, lrd.RoomData);
                });
        }

        /// <summary>
        /// Being async void, this cannot be awaited by callers. Only ErrorInfo failures are caught,
        /// and they are logged with the room name. The archived flag itself is not set here.
        /// </summary>
        private async void ExecuteArchiveAction(bool archive)
        {
           
            try
            {
                if (archive)
                {
                    await RestCommunicationHelpers.HideRoom(lrd.RoomId);
                }
                else
                {
                    await RestCommunicationHelpers.UnhideRoom(lrd.RoomId);
                }
               
            }
            catch (ErrorInfo e)
            {
                DebugOutput.Error($"Room {lrd?.RoomName} failed: {e.message}");
            }
        }
    }
}
