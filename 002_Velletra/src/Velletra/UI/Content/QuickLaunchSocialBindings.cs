/*
 * Exposes room permission flags and guest status to the social menu, and opens the access, guest
 * invite and video conference popups. Awake reads the current room setting from the global data
 * container and pairs each room policy check with whether a room is present. The access and invite
 * handlers pass that room's current value to the new menu through the popup's setup callback.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
	public class QuickLaunchSocialBindings : MenuBindingsAttachment
	{
		ISetting<INotifyDataRoom> roomData;

		private void Awake()
		{
			roomData = Singletons.GlobalDataContainer().Get<CurrentNotifyRoomDataContainer>().CurrentNotifyRoom;

			var canInviteMembers = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:inviteMembers");
			// Tying the policy evaluation to this component's destruction ends its updates when
			// the menu goes away.
			canInviteMembers.DisposeOnDestroy(this);
            // Inviting needs both the policy and a current room; with no room the flag stays false
            // whatever the policy says.
            bools["CanInviteMembers"] = HelperFunctions.AndSetting(canInviteMembers.LiveValue,
	            roomData.Translating(rd => rd is not null));
            
			var canInviteGuests = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:inviteGuests");
			canInviteGuests.DisposeOnDestroy(this);
            bools["CanInviteGuests"] = HelperFunctions.AndSetting(canInviteGuests.LiveValue,
	            roomData.Translating(rd => rd is not null));

            // A user counts as a guest if the connected user is flagged as one or if there is no
            // current room; a null user contributes false to the first part.
            bools["IsGuest"] = HelperFunctions.OrSetting(Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Translating(u => u?.IsGuest ?? false),
	            roomData.Translating(rd => rd is null));
		}

		public void ManageAccess(VelletraPointerEvent cpe)
		{
			// The room value is read when the setup callback runs, not when this component woke.
			cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Manage Space Access Menu"), false, true, go =>
			{
				var uiRef = go.GetComponent<ManageSpaceAccessMenu>();
				uiRef.Setup(cpe.Context, roomData.Value);
			});
		}

		public void VideoConferenceMenu(VelletraPointerEvent cpe)
		{
			cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Video Conference Menu VR"), false, true, go => {
				var uiRef = go.GetComponentInChildren<VideoConferenceMenuBindings>();
				// Unlike the other two popups, this one takes the local session user instead of
				// the room, and its component is looked up among children.
				uiRef.Setup(cpe.Context, Singletons.SessionController().UsersController.LocalUser.Value, affectsDesktop: true);
			});
		}

		public void InviteGuests(VelletraPointerEvent cpe)
		{
			cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Invite Guests Menu"), false, true, go =>
			{
				var uiRef = go.GetComponentInChildren<InviteGuestsMenu>();
				uiRef.Setup(cpe.Context, roomData.Value);
			});
		}
	}
}
