/*
 * Drives one tile in the space list from a ListableRoomData. Setup wires live bindings for name,
 * owner, image, user count, invite state, archive state and join permission. When the entry has no
 * data, it shows a placeholder "Create Space" tile instead. The thumbnail is bound into roomImage
 * on the main thread, and the tile switches between that image and a default skybox texture. User
 * actions join the room or open a context menu whose rename entry starts inline editing. Renames
 * and the last-access time are sent over REST, and failures are logged.
 */
using System.Threading.Tasks;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class HomeMenuRoomTileEntry : MenuBindingsAttachment
    {
        [SerializeField]
        private VelletraInputField nameInputField;
        
        [SerializeField]
        private ProfileImageDisplay photo;

        /// <summary>
        /// Starts null, so the tile shows the default texture until the thumbnail is bound in
        /// Setup.
        /// </summary>
        private readonly Setting<Texture> roomImage = new(null);
        /// <summary>
        /// True while the name field is being edited; Rename sets it and the end-edit listener
        /// clears it.
        /// </summary>
        private readonly ISetting<bool> editingRoomName = new Setting<bool>();

        private ListableRoomData room;
        private IReadonlySetting<bool> hidden;

        /// <summary>
        /// Must run before any handler, since DismissNewTag, Join and Rename all read room.
        /// </summary>
        public void Setup(ListableRoomData lrd)
        {
            room = lrd;
            // NoData marks the placeholder entry used for creating a space; hasData inverts it so
            // the visibility flags below can combine with it.
            var hasData = lrd.NoData.Inverse();
            var roomImageExists = roomImage.Translating(img => img != null);
            photo.UpdateUser(lrd.RoomData?.Owner?.Value);
            bools["ShowContextMenuForTouch"] = new Setting<bool>(DeviceInfo.Info.HasTouch);

            // Example: with NoData true the label reads "Create Space" whatever RoomName holds;
            // otherwise it follows RoomName live.
            strings["RoomName"] = new MultiTranslatingSetting<bool, string, string>(lrd.NoData, lrd.RoomName, (noData, roomName) => noData ? "Create Space" : roomName);
            textures["RoomImage"] = roomImageExists.Translating(exists => exists ? roomImage.Value : AssetsAccessor.Images.Instance.StringToTexture("skybox_default"));
            bools["HasOwnerName"] = new Setting<bool>(!string.IsNullOrWhiteSpace(lrd.RoomData?.Owner?.Value?.ScreenName.Value));
            strings["OwnerName"] = new Setting<string>(lrd.RoomData?.Owner?.Value?.ScreenName.Value ?? "");
            // The policy result is live and is disposed when this component is destroyed, so
            // CanJoinInApp tracks permission changes while the tile exists.
            var joinPolicy = RoleAndPermissionHelpers.EvaluateRoomPolicy("org:client:joinSpace", lrd.RoomId);
            joinPolicy.DisposeOnDestroy(this);
            bools["CanJoinInApp"] = joinPolicy.LiveValue;
            strings["UsersCount"] = lrd.NumUsersInRoom.Translating(num => num.ToString());
            bools["EditingRoomName"] = editingRoomName;

            // When editing ends, the editor hides and the text is sent; UpdateRoomName drops it if
            // unchanged.
            nameInputField.onEndEdit.AddListener(s =>
            {
                editingRoomName.Value = false;
                UpdateRoomName(s);
            });

            // Exactly one of these three flags is true: with data and an image, SpaceImageVis;
            // with data and no image, DefaultTileVis; with no data, CreateSpaceTileVisible.
            bools["SpaceImageVis"] = roomImageExists.AndSetting(hasData);
            bools["DefaultTileVis"] = roomImageExists.Inverse().AndSetting(hasData);
            bools["CreateSpaceTileVisible"] = hasData.Inverse();
            bools["IsNewInvite"] = room.HasBeenAccessed.Inverse();
            strings["LastModified"] = lrd.LastModified.Translating(t => t != null ? "Last modified at " + Velletra.EngineConnector.HelperFunctions.ToLocalHoursOnDateString(t.ToDateTime()) : "");

            // Placeholder entries have no RoomData, so no thumbnail is requested and the default
            // texture stays.
            if (room.RoomData != null)
            {
                Singletons.Scheduler().ExecInMainThread(() =>
                {
                    var thumb = HelperFunctions.GetRoomThumbnailAsync(room.RoomData, true);
                    roomImage.BindTo(thumb);
                }, nameof(Setup));
            }
            
            // Archived is exposed read-only, and the label offers the opposite action: an archived
            // room shows Unarchive.
            hidden = room.Archived.Translating(a => a);
            strings["HiddenText"] = hidden.Translating(b => b ? "Unarchive" : "Archive");

            bools["DisplayOwnerAvatar"] = Singletons.NotifyController().Notify.CustomerInfo.Translating(ci => ci?.DisplaySpaceOwner ?? false);
        }

        public void DismissNewTag()
        {
            // The returned task is not awaited; errors are caught and logged inside
            // UpdateLastAccessed.
            UpdateLastAccessed();
        }

        private async Task UpdateLastAccessed()
        {
            var req = new RestRoomCommunication.UpdateRoomMemberMetadataRequest();
            // The invite date is sent as the last-access value; this needs RoomData and its
            // ConnectedMember to be non-null.
            req.lastAccess = room.RoomData.ConnectedMember.Value.InviteDate.Value;

            try
            {
                await RestCommunicationHelpers.UpdateRoomMemberMetadata(room.RoomId, req);
            }
            catch (System.Exception e)
            {
                Debug.LogError($"Failed to update last accessed field: {e}");
            }
        }
                
        public void Create(VelletraPointerEvent cpe) => cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Create Space Menu"));

        public void HandleTileContextMenu(VelletraPointerEvent cpe)
        {
            IContextAccessor cpeContext = cpe.Context;
            IContextMenuPlacer cmp = cpeContext.Get<IContextMenuPlacer>();

            // The menu's rename entry calls back into Rename with the pointer event that opened
            // the menu.
            cmp.PlaceContextMenu(ContextMenuHelpers.GetSpaceTileContextMenu(cpeContext, room, cp => Rename(cpe)), false, false);
        }

        public void Join(VelletraPointerEvent cpe)
        {
            DebugOutput.Info($"Workspace - 'Room name: {room.RoomName.Value}', 'Room Id: {room.RoomId}'");
            
            Singletons.SessionSelectionController().JoinRoom(room.RoomId);

            // On phones and tablets, the joined room is also stored on a StoreMobileReference that
            // must exist in the scene.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Tablet)
            {
                var mobileReferenceHandler = FindObjectOfType<StoreMobileReference>();
                mobileReferenceHandler.StoreMyRoom(room);
            }
        }

        private void Rename(VelletraPointerEvent cpe)
        {
            // Selection is deferred to the scheduler. The text and editing flag are set at once,
            // so the field opens holding the current name.
            Singletons.Scheduler().ExecInMainThread(() => nameInputField.OnSelect(cpe), nameof(Rename));
            nameInputField.text = room.RoomName.Value;
            editingRoomName.Value = true;
        }

        private async Task UpdateRoomName(string newName)
        {
            // An edit that ends without changing the text sends no request.
            if (newName == room.RoomName.Value) return;

            var oldName = room.RoomName.Value;

            // The create-room request type is reused as the update body, with only name set.
            var r = new RestRoomCommunication.CreateRoomRequest();
            r.name = newName;

            try
            {
                await RestCommunicationHelpers.UpdateRoomMetadata(room.RoomId, r);
            }
            catch (System.Exception e)
            {
                // On failure the field reverts to the name held before the request.
                nameInputField.text = oldName;
                Debug.LogError($"Failed to update room name: {e}");
            }
        }
    }
}
