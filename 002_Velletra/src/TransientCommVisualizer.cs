/*
 * Handles one incoming transient event at a time by its EvCase. A mute request aimed at the local
 * user mutes it and names who asked. A ping draws swooshes at the given position and colour. A
 * follow request makes the desktop spectator camera follow another user. A stream request asks the
 * local user whether to start streaming, and events of other cases are ignored.
 */
using System.Linq;
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using Velletra.UI.Content;

public class TransientCommVisualizer
{
	
	public void HandleTransientEvent(TransientEntry transient)
	{
		if (transient.Ev.EvCase == TransientEvent.EvOneofCase.UserMuteRequest)
		{
			// The request's target is compared with the local user's connection id; the sender is
			// looked up separately through transient.ConnectionId so the alert can show their
			// name.
			if (transient.Ev.UserMuteRequest.V1.ConnectionId == Singletons.SessionController().UsersController?.LocalUser?.Value?.User?.ConnectionId)
			{
				SessionActions.MuteModel(transient.Ev.UserMuteRequest.V1.Muted);
				var userMuting = Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(user => user.User.User.ConnectionId == transient.ConnectionId);
				if (userMuting != null)
				{
					Singletons.MutedMessageDisplayer().AlertMutedByUser(userMuting?.User?.User?.UserData?.Value?.GetVisibleName());
				}
			}
		}

		if (transient.Ev.EvCase == TransientEvent.EvOneofCase.UserPing)
		{
			var ping = transient.Ev.UserPing;
			Singletons.CoPresenceAppearanceController()?.GetComponent<PingSwooshGeneratorScript>()?.BuildSwooshes(ping.V1.Position.FromPb().ToVec3(), ping.V1.Color.FromPb().ToColor());
		}

		if (transient.Ev.EvCase == TransientEvent.EvOneofCase.RequestFollowUser)
		{
			var user = Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(u => u?.User?.ConnectionId == transient.Ev.RequestFollowUser.V1.ConnectionId);
			// Unknown users and requests to follow oneself are dropped; returning here ends the
			// method, and no later case could match this event anyway.
			if (user == null || user.IsLocalUser) return;

			var context = Singletons.DesktopScenePointerContext();
			// Following happens only when a desktop pointer context exists, and the notice is
			// shown in that context.
			if (context != null)
			{
				Singletons.DeviceInitManager().Device.Spectator.CameraFollower.ReceiveConnectionIdToFollow(user.User.ConnectionId);
				var name = user.User.User.UserData.Value.GetVisibleName();
				DialogHelper.Create.OkMessage(context, "okmsg", "Following " + name, name + " has obliged you to follow.", "Ok", null, 5);
			}
		}

		if (transient.Ev.EvCase == TransientEvent.EvOneofCase.RequestUserStream)
		{
			if ((Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.IsGuest ?? false) || transient.ConnectionId == Singletons.SessionController().LocalUserConnId) return; // Skip when we're the html user, or we requested from ourselves.

			RtcInputSource inputSource = null;

			// The request option only picks the source name, and every branch uses Id
			// "Application"; any option not listed here names the requested virtual camera
			// instead.
			if (transient.Ev.RequestUserStream.V1.RequestOption == EvRequestUserStream.Types.V1.Types.StreamRequestOption.VelletraSmartStreamApp)
			{
				inputSource = new RtcInputSource { Id = "Application", Name = $"Application: 'SmartStream™ 960x540 @30fps'" };
			}
			else if (transient.Ev.RequestUserStream.V1.RequestOption == EvRequestUserStream.Types.V1.Types.StreamRequestOption.VelletraApp)
			{
				inputSource = new RtcInputSource { Id = "Application", Name = $"Application: 'Velletra Application'" };
			}
			else inputSource = new RtcInputSource { Id = "Application", Name = $"Application: '{transient.Ev.RequestUserStream.V1.VirtualCameraIdentifier}'" };
			// Streaming starts only if the user picks Start, and the source is passed on as JSON.
			DialogHelper.Create.YesOrNo(HelperFunctions.GetActiveControllerContext(), "yesorno", "Share your Stream?", $"A web user has requested you start your SmartStream {inputSource.Name}.", "Start", "Cancel",
				() => { HelperFunctions.StartStreamingFromString(inputSource.ToJson()); });
		}
	}
}
