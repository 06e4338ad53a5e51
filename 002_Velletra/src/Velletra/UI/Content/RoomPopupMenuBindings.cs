/*
 * Binds one room's live data and permission checks to the menu's named texture, string and bool
 * slots, and carries out the menu's actions. Setup must run first: it stores the room and the
 * hidden flag that the action methods read, and it wires the name field's end-edit listener.
 * Rename turns editing mode on and fills the field; finishing the edit turns editing off and
 * passes the text to UpdateRoomName. Each policy evaluation is disposed when this component is
 * destroyed.
 */
#region

using System;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Velletra.UI.Content
{
    public class RoomPopupMenuBindings : MenuBindingsAttachment
    {
        [SerializeField] private VelletraInputField nameInputField;

        /// <summary>
        /// Drives the "EditingRoomName" slot: Rename sets it to true and the name field's end-edit
        /// listener sets it back to false.
        /// </summary>
        private readonly ISetting<bool> editingRoomName = new Setting<bool>(false);
        private INotifyDataRoom        room;

        /// <summary>
        /// Follows the connected member's Hidden flag and falls back to false when there is no
        /// member; HideAndUnHide reads it to pick which call to make.
        /// </summary>
        private IReadonlySetting<bool> hidden;

        public void Setup(INotifyDataRoom room)
        {
            this.room = room;

            // Starts as null, so the default skybox texture is shown until the thumbnail bound at
            // the end of Setup arrives.
            Setting<Texture> roomImage = new(null);

            var spaceHasImage = roomImage.Translating(img => img != null);

            textures["RoomImage"] = spaceHasImage.Translating(exists => exists ? roomImage : AssetsAccessor.Images.Instance.StringToTexture("skybox_default"));

            strings["RoomName"]   = room.Name;
            // The null-conditional access makes "New" true both when there is no connected member
            // and when that member has no LastAccess.
            bools["New"]          = room.ConnectedMember.SubSettingReadonly(cm => cm?.LastAccess).Translating(la => la == null);
            bools["EditingRoomName"] = editingRoomName;

            nameInputField.onEndEdit.AddListener(s =>
            {
                editingRoomName.Value = false;
                UpdateRoomName(s);
            });

            var canJoin = RoleAndPermissionHelpers.EvaluateRoomPolicy("org:client:joinSpace", room.Id);
            DisposableDestructionHelpers.DisposeOnDestroy(canJoin, this);
            bools["CanJoinInApp"] = canJoin.LiveValue;

            strings["NumUsers"] = room.ActiveConnections.CountSetting.Translating(c => c.ToString());

            // Computed once from the current value and not updated later; a null ModifiedAt leaves
            // the text ending after "at ".
            strings["LastModified"] = new Setting<string>("Last modified at " + room.ModifiedAt.Value?.ToLocalHoursOnDateString());

            hidden             = room.ConnectedMember.SubSettingReadonly(cm => cm?.Hidden, false);
            bools["Hidden"]    = hidden;
            strings["HiddenText"] = hidden.Translating(b => b ? "Unarchive" : "Archive");

            var canRename = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:renameSpace", room.Id);
            DisposableDestructionHelpers.DisposeOnDestroy(canRename, this);
            bools["CanRename"] = canRename.LiveValue;

            var createPol   = RoleAndPermissionHelpers.EvaluateClientPolicy("org:createSpace");
            DisposableDestructionHelpers.DisposeOnDestroy(createPol, this);
            var duplicatePol = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:duplicateSpace", room.Id);
            DisposableDestructionHelpers.DisposeOnDestroy(duplicatePol, this);
            // Duplicating requires both the client-level create permission and the room-level
            // duplicate permission.
            bools["CanDuplicate"] = createPol.LiveValue.AndSetting(duplicatePol.LiveValue);

            var canInvite = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:inviteMembers", room.Id);
            DisposableDestructionHelpers.DisposeOnDestroy(canInvite, this);
            bools["CanInvite"] = canInvite.LiveValue;

            // Bound only after every slot is set up, so a thumbnail that loads replaces the
            // default image through the spaceHasImage translation.
            var thumb = HelperFunctions.GetRoomThumbnailAsync(room, true);

            roomImage.BindTo(thumb);
        }

        public void Join(VelletraPointerEvent cpe)
        {
            DebugOutput.Info($"Workspace - 'Room name: {room.Name.Value}', 'Room Id: {room.Id}'");
            cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
            Singletons.SessionSelectionController().JoinRoom(room.Id);
        }

        public void ManageMembers(VelletraPointerEvent cpe) => cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Manage Space Access Menu"), false, true, go => go.GetComponent<ManageSpaceAccessMenu>().Setup(cpe.Context, room));

        public void Duplicate(VelletraPointerEvent cpe) => cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Duplicate Space Menu"), true, true, go => go.GetComponentInChildren<DuplicateMenuBindings>().Setup(cpe.Context, room.Name.Value, room.Id, "Duplicate: " + room.Name.Value));

        /// <summary>
        /// Chooses its action from the current hidden value: a hidden room is unhidden, otherwise
        /// it is hidden.
        /// </summary>
        public async void HideAndUnHide(VelletraPointerEvent cpe)
        {
            if (hidden.Value)
                await RestCommunicationHelpers.UnhideRoom(room.Id);
            else
                await RestCommunicationHelpers.HideRoom(room.Id);
        }

        public void Rename(VelletraPointerEvent cpe)
        {
            // The field is selected later on the main thread, while its text and the editing flag
            // are set immediately.
            Singletons.Scheduler().ExecInMainThread(() => { nameInputField.OnSelect(cpe); }, "Rename");
            nameInputField.text   = room.Name.Value;
            editingRoomName.Value = true;
        }

        private async Task UpdateRoomName(string newName)
        {
            //If its the same name, don't do it.
            if (newName == room.Name.Value)
                return;

            var req    = new RestRoomCommunication.CreateRoomRequest();
            req.name = newName;

            try
            {
                await RestCommunicationHelpers.UpdateRoomMetadata(room.Id, req);
            }
            catch (Exception e)
            {
                // A failure is only logged, so the caller gets no error and the name shown stays
                // the room's current Name.
                Debug.LogError("Failed to update room name: " + e);
            }
        }
    }
}
