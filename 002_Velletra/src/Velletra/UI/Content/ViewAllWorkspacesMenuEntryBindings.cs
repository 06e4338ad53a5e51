/*
 * Binds one row of the all-spaces list to a room's data; Setup must run before the row shows
 * anything. Setup also stores the room so OpenRoomPanel can hand it to the room popup. Most values
 * are live views of the room, while the owner flag and the creation date are fixed when Setup
 * runs.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class ViewAllWorkspacesMenuEntryBindings : MenuBindingsAttachment
	{
		private Velletra.Comm.Comm.NotifyApi.INotifyDataRoom roomData;

		public void Setup(Velletra.Comm.Comm.NotifyApi.INotifyDataRoom roomData, Velletra.Base.Settings.IReadonlySetting<bool> hideColumns)
		{
			this.roomData = roomData;
			var roomImage = new Velletra.Base.Settings.Setting<Texture>(null);
			var roomImageExists = roomImage.Translating(img => img != null);

			// New is true while the connected member has no last access value; a missing member
			// falls back to false before the inversion, so it also counts as new.
			bools["New"] = roomData?.ConnectedMember?.SubSettingReadonly(cm => cm?.LastAccess?.Translating(la => la.HasValue) ?? new Velletra.Base.Settings.Setting<bool>(false)).Inverse();
			bools["IsOwner"] = new Velletra.Base.Settings.Setting<bool>(object.Equals(roomData?.Owner?.Value?.Id, Singletons.NotifyController()?.Notify?.UsersSystem?.ConnectedUser?.Value?.Id));
			// Shows the default skybox image until the thumbnail request fills roomImage with a
			// texture.
			textures["RoomImage"] = roomImageExists.Translating(exists => exists ? roomImage : AssetsAccessor.Images.Instance.StringToTexture("skybox_default"));
			strings["RoomName"] = roomData?.Name;
			strings["RoomLastModified"] = roomData?.ConnectedMember.SubSettingReadonly(cm => cm?.LastAccess).Translating(HelperFunctions.ToPrettyTimeAgo);
			strings["RoomNumUsers"] = roomData?.ActiveConnections.CountSetting.Translating(num => $"{num} User{HelperFunctions.ToPlural(num)}");
			strings["RoomDateCreated"] = new Velletra.Base.Settings.Setting<string>($"{roomData?.CreatedAt.ToLocalTime():M/d/yy hh:mm tt}");
			bools["HideColumns"] = hideColumns;

			var img = HelperFunctions.GetRoomThumbnailAsync(roomData, true);
			roomImage.BindTo(img);
		}

		public void OpenRoomPanel(VelletraPointerEvent ev)
		{
			ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Room Popup Menu"), true, true, go => go.GetComponentInChildren<RoomPopupMenuBindings>().Setup(roomData), null);
		}
	}
}
