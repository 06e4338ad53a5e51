/*
 * Wraps an optional room in settings that a room list view can bind to. The constructor either
 * derives each setting from the room's own settings or, when no room is given, fills fixed
 * placeholders. This lets one type stand for real rows as well as loading or empty rows, which are
 * flagged by Loading and NoData.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using System;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
	/// <summary>
	/// A Readonly class for RoomListViews to receive
	/// </summary>
	public class ListableRoomData
	{
		public ListableRoomData(bool loading, bool noData, INotifyDataRoom roomData = null)
		{
			// Loading and NoData already exist from their field initializers, which run before
			// this body, so only their values are set here.
			Loading.Value = loading;
			NoData.Value = noData;

			RoomData = roomData;

			// if we got a room
			if (roomData != null)
			{
				RoomImage = HelperFunctions.GetRoomThumbnailAsync(RoomData, false);
				RoomName = RoomData.Name;
				OwnerId = RoomData.OwnerId;
				OwnerName = RoomData.Owner.Value.ScreenName;
				NumUsersInRoom = RoomData.ActiveConnections.CountSetting;
				DateCreated = new Setting<LiveTime>(RoomData.CreatedAt.ToLiveTime());
				// Prefers the member's last access time and falls back to the invite date, so the
				// value is null only when both are null.
				LastAccessed = new MultiTranslatingSetting<DateTime?, DateTime?, LiveTime>(RoomData.ConnectedMember.SubSettingReadonly(cm => cm?.LastAccess),
					RoomData.ConnectedMember.SubSettingReadonly(cm => cm?.InviteDate), (la, inv) => (la?.ToLiveTime()) ?? inv?.ToLiveTime());
				Archived = RoomData.ConnectedMember.SubSettingReadonly(cm => cm?.Hidden, false);
				LastModified = RoomData.ModifiedAt.Translating(dt => dt == null ? null : ((DateTime)dt).ToLiveTime());
			}
			// just make default fields
			else
			{
				RoomImage = new Setting<Texture>(null);
				RoomName = new Setting<string>("---");
				OwnerName = new Setting<string>("");
				NumUsersInRoom = new Setting<int>(0);
				DateCreated = new Setting<LiveTime>(null);
				LastAccessed = new Setting<LiveTime>(null);
				Archived = new Setting<bool>(false);
				LastModified = new Setting<LiveTime>(null);
			}

			// Stays null when there is no room or no connected member; otherwise it is false until
			// a last access exists.
			HasBeenAccessed = roomData?.ConnectedMember?.SubSettingReadonly(cm => cm?.LastAccess?.Translating(la => la.HasValue) ?? new Setting<bool>(false), false);
		}

		public ISetting<bool> Loading = new Setting<bool>(false);

		public ISetting<bool> NoData = new Setting<bool>(false);

		public INotifyDataRoom RoomData;

		public IReadonlySetting<Texture> RoomImage;

		public IReadonlySetting<string> RoomName;

		public string OwnerId;

		public IReadonlySetting<string> OwnerName;

		public IReadonlySetting<int> NumUsersInRoom;

		public  IReadonlySetting<LiveTime> DateCreated;

		public IReadonlySetting<LiveTime> LastAccessed;

		public IReadonlySetting<LiveTime> LastModified;

		public IReadonlySetting<bool> Archived;

		public readonly IReadonlySetting<bool> HasBeenAccessed;

		public string RoomId
		{
			get
			{
				// Placeholder rows without a room report an empty id.
				return RoomData?.Id ?? "";
			}
		}

		public override string ToString()
		{
			// The fallback applies only when the name is null; placeholder rows already show
			// "---".
			return RoomName.Value ?? (Loading.Value ? "Loading" : "Create New");
		}
	}
}
