/*
 * Drives the app from launch to joining or leaving a room by moving SessionStateData.SessionState
 * through LoggedOut, Connecting, LoggingIn, LoggedIn and InRoom. Start fills in empty server
 * settings, then fetches the minimum app version and the allowed login methods, and fetches both
 * again whenever the hostname or customer subdomain setting changes. SetInSelectionMenu waits for
 * the version check's VersionNumberFetched flag, checks the stored token by loading the user
 * profile, waits for the notify layer's user and may join a deep-linked room. JoinRoom and
 * ExitSession reset input modes and popups, then start or leave the session; results from
 * background tasks reach the shared state through the scheduler's main-thread queue.
 */
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using Velletra.UI.Content;
using LitJson;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Velletra.EngineConnector.CameraSystem;
using CameraSystem = Velletra.EngineConnector.CameraSystem;

public class SessionSelectionController : MonoBehaviour
{
	/// <summary>
	/// Raised at the end of JoinRoom, after the session connection is started or restarted and the
	/// state is InRoom; this class raises it with no other state.
	/// </summary>
	public Action<SessionStateData.State> JoinedRoom;

	SessionStateData stateData;
	/// <summary>
	/// Stays true until the first SetInSelectionMenu call that gets past the InRoom check, so
	/// command-line join data is handled once.
	/// </summary>
	bool onLaunch = true;
	/// <summary>
	/// Static, so all instances share it: the controls menu opens by itself at most once per run of
	/// the app, not once per join.
	/// </summary>
	static bool controlsMenuOpenedOnce = false;

	void Start()
	{
		stateData = Singletons.GlobalDataContainer().Get<SessionStateData>();

		// A new controller starts outside any room, so the remembered session id and name are
		// cleared.
		UserSettings.Instance.SessionId.Value = "";
		UserSettings.Instance.SessionName.Value = "";

		// Empty server settings get built-in defaults before the first fetches below run.
		if (UserSettings.Instance.ServerHostname.Value == "")
			UserSettings.Instance.ServerHostname.Value = "cloud.example";
		if (UserSettings.Instance.ServerCustomerSubdomain.Value == "")
			UserSettings.Instance.ServerCustomerSubdomain.Value = "priravik";
		if (UserSettings.Instance.ServerCustomerSubdomain.Value == "") // local dev
			UserSettings.Instance.ServerCustomerSubdomain.Value = AppInfo.whitelabelForSubdomain;

		// Changing either server setting runs the version check again on a pool thread and reloads
		// the login methods, so the state follows the chosen server.
		UserSettings.Instance.ServerHostname.ChangedEvent += (n, o) => { _ = Task.Run(GetProductInfo); };
		UserSettings.Instance.ServerCustomerSubdomain.ChangedEvent += (n, o) => { _ = Task.Run(GetProductInfo); };

		UserSettings.Instance.ServerHostname.ChangedEvent += (n, o) => { _ = GetServerLoginMethods(); };
		UserSettings.Instance.ServerCustomerSubdomain.ChangedEvent += (n, o) => { _ = GetServerLoginMethods(); };

		// Neither fetch is awaited; SetInSelectionMenu waits on VersionNumberFetched instead.
		_ = GetServerLoginMethods();
		GetProductInfo();

		SetInSelectionMenu();
	}

	/// <summary>
	/// Compares the server's minimum release, or a forced version from state data when one is set,
	/// with the build version and records the result. Example: a required "2.3" against a build of
	/// 2.1 sets InvalidVersionNumber true, while an empty or unparsable value leaves it false. It
	/// runs from Start and on a pool thread, so every state write goes through the main-thread
	/// queue.
	/// </summary>
	async void GetProductInfo()
	{
		try
		{

			// Developer builds skip the server check unless a version is forced; the return still
			// passes through finally, so VersionNumberFetched is set anyway.
			if (AppInfo.DeveloperEnvironmentBuild && string.IsNullOrWhiteSpace(stateData.ForcedForcedUpdateVersion))
				return;

			var productInfo = await RestCommunicationHelpers.MetaComm.GetSelfProductInfo();

			// A forced version takes priority over the server's minimum release; a missing
			// minimumRelease gives null and leads to the else branch.
			string minRequiredVersion = string.IsNullOrWhiteSpace(stateData.ForcedForcedUpdateVersion) ? productInfo.minimumRelease?.version : stateData.ForcedForcedUpdateVersion;

			if (!string.IsNullOrWhiteSpace(minRequiredVersion) && Parse.TryParseVersion(minRequiredVersion, out System.Version parsedVersion))
			{
				Debug.Log($"Required: {minRequiredVersion}, we are: {AppInfo.BuildVersionOrdinal}: appurl would be '{Uri.EscapeUriString(productInfo.currentRelease.url)}'.");
				Singletons.Scheduler().ExecInMainThread(() =>
				{
					stateData.InvalidVersionNumber.Value = (Parse.ParseVersion(minRequiredVersion) ?? new System.Version(0, 0)) > AppInfo.BuildVersionOrdinal;
					stateData.MinimumVersionNumber.Value = minRequiredVersion;
					stateData.LinkToCurrVersion.Value = Uri.EscapeUriString(productInfo.currentRelease.url);
				});
			}
			else
			{
				Singletons.Scheduler().ExecInMainThread(() =>
				{
					stateData.InvalidVersionNumber.Value = false;
				});
			}
		}
		catch (Exception er)
		{
			Debug.Log("Error when checking min version: " + er);
			Singletons.Scheduler().ExecInMainThread(() =>
			{
				stateData.InvalidVersionNumber.Value = false;
			});
		}
		finally
		{
			// Runs on success, failure and early return alike; SetInSelectionMenu awaits this
			// flag, so without it a start with a stored token would never reach Connecting.
			Singletons.Scheduler().ExecInMainThread(() =>
				{
					stateData.VersionNumberFetched.Value = true;
				});
		}
	}

	/// <summary>
	/// Sets OktaLoginAllowed from the customer's saml2Config.enabled, but only when the API
	/// endpoint passes the validity check; a failed settings request or a missing config gives
	/// false. Started again from UpdateAllowedLoginMethods each time the login methods are
	/// refreshed.
	/// </summary>
	async void GetOkta()
	{
		if (!await RestCommunicationHelpers.GetServerIsValid(UserSettings.Instance.ApiEndpoint)) // Don't show okta unless the server is okay
		{
			Singletons.Scheduler().ExecInMainThread(() =>
			{
				stateData.OktaLoginAllowed.Value = false;
			});
			return;
		}

		RestMetaCommunication.CustomerSettings customerSettings = null;
		try
		{
			customerSettings = await RestCommunicationHelpers.GetCustomerSettings();
		}
		catch (Exception) { customerSettings = null; }

		bool oktaOverride = true;

		await Singletons.Scheduler().ExecInMainThreadTask(() =>
		{
			stateData.OktaLoginAllowed.Value = oktaOverride ? (customerSettings?.saml2Config?.enabled ?? false) : false;
		});
	}

	/// <summary>
	/// Loads the login methods for the current server. A 404 is treated as a server that offers
	/// only email login. Any other ErrorInfo clears the methods, which turns Connected false, and
	/// retries every 3000 ms until a request succeeds or returns 404. Exceptions of other types are
	/// not caught here.
	/// </summary>
	async Task GetServerLoginMethods()
	{
		try
		{
			UpdateAllowedLoginMethods(await RestCommunicationHelpers.MetaComm.GetLoginMethodsAsync());
		}
		catch (ErrorInfo err)
		{
			if (err.status == 404) // if 404, assume the default email login type
			{
				RestMetaCommunication.AllowedLoginMethods alm = new RestMetaCommunication.AllowedLoginMethods();
				alm.allowedLoginMethods = new string[] { "email" };
				UpdateAllowedLoginMethods(alm);
			}
			else
			{
				UpdateAllowedLoginMethods(null);
				await Task.Delay(3000);
				await GetServerLoginMethods();
			}
		}
	}

	/// <summary>
	/// Rebuilds the login state on the main thread. Email has its own flag and is left out of
	/// AllowedLoginMethods, and Connected is true whenever any method is offered. Example:
	/// ["email", "sso"] gives EmailLoginAllowed true, AllowedLoginMethods ["sso"] and Connected
	/// true; null or an empty array gives false flags and an empty list.
	/// </summary>
	void UpdateAllowedLoginMethods(RestMetaCommunication.AllowedLoginMethods alm)
	{
		Singletons.Scheduler().ExecInMainThread(() =>
		{
			// Cleared first so a refresh keeps no methods from a previous server.
			stateData.AllowedLoginMethods.Clear();

			if (alm == null)
				alm = new RestMetaCommunication.AllowedLoginMethods();

			if (alm.allowedLoginMethods == null)
				alm.allowedLoginMethods = new string[] { };

			stateData.EmailLoginAllowed.Value = alm.allowedLoginMethods.Contains("email");

			// Update the list
			foreach (string method in alm.allowedLoginMethods)
			{
				if (method != "email")
					stateData.AllowedLoginMethods.Add(method);
			}

			stateData.Connected.Value = stateData.EmailLoginAllowed.Value || alm.allowedLoginMethods.Length > 0;

			// Okta login method is derived from server Meta
			_ = Task.Run(GetOkta);
		});
	}

	/// <summary>
	/// Brings the user back to the selection room and, if a token is stored, walks the state
	/// through Connecting, LoggingIn and LoggedIn. The InRoom state is checked again after the
	/// version and profile awaits, because a room may have been joined in the meantime and this
	/// method must not pull the state out of it. It returns with LoggedOut when there is no token,
	/// the app version is too old or the profile request fails.
	/// </summary>
	public async Task SetInSelectionMenu()
	{
		if (stateData.SessionState.Value == SessionStateData.State.InRoom) return;
		NotifyDataContainer notify = Singletons.GlobalDataContainer().Get<NotifyDataContainer>();

		// Step back from camera
		if (Singletons.CameraRigTransform() != null)
			Singletons.CameraRigTransform().position = Vector3.zero;

		SetSelectionRoomVisibility(true);

		// Command-line join data is handled on the first call only.
		if (onLaunch)
			JoinDataHelpers.HandleJoinCommandLineData();
		onLaunch = false;

		// Be logged out initially if we don't have a token
		if (string.IsNullOrEmpty(UserSettings.Instance.Token.Value))
		{
			stateData.SessionState.Value = SessionStateData.State.LoggedOut;
			return;
		}

		// If token present, wait for the version check to complete
		await stateData.VersionNumberFetched.AwaitPredicate((fetched) => fetched);
		if (stateData.InvalidVersionNumber.Value)
		{
			stateData.SessionState.Value = SessionStateData.State.LoggedOut;
			return;
		}

		// Happens when using quest direct html join link
		if (stateData.SessionState.Value == SessionStateData.State.InRoom) return;

		// show connecting state
		stateData.SessionState.Value = SessionStateData.State.Connecting;

		// The profile request also serves as the token check: any failure clears the token.
		UserProfileInfoLive r = null;
		try
		{
			RestUserCommunication comm = new RestUserCommunication(UserSettings.Instance.ApiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation);
			var res3 = await comm.GetUserProfileAsync();
			r = res3.ToUserProfileInfo();
		}
		catch (Exception e)
		{
			DebugOutput.Info($"Failed to get User Profile: {e}");

			// May be trying to connect or already connected, don't revert back to logged out state.
			if (!stateData.InRoom)
				stateData.SessionState.Value = SessionStateData.State.LoggedOut;

			// Reset the token since we may connect without a token if the token is wrong. Always must show you that you're logged out on server failure, or token failure.
			UserSettings.Instance.Token.Value = null;
			// Both the live and the saved token are cleared, so the next call ends at LoggedOut
			// instead of trying the same token again.
			UserSettings.Instance.SavedToken.Value = null;
			return;
		}

		// Feature permissions come from the customer's AllowedFeatures list; a missing profile,
		// customer or list turns both off.
		UserSettings.Instance.CanEnablePowerTools.Value = (r?.Customer?.AllowedFeatures?.Contains("powertools")) ?? false;
		UserSettings.Instance.CanEnableTranslation.Value = (r?.Customer?.AllowedFeatures?.Contains("translation")) ?? false;

		if (stateData.SessionState.Value == SessionStateData.State.InRoom) return;

		// Polls every 200 ms until the notify layer reports a real user id; "..." counts as not
		// ready yet. LoggingIn is what opens the notify link (NotifyController).
		stateData.SessionState.Value = SessionStateData.State.LoggingIn;
		while (Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id == null || Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.Id == "...")
		{
			await Task.Delay(200);
		}

		stateData.SessionState.Value = SessionStateData.State.LoggedIn;

		if (!string.IsNullOrEmpty(UserSettings.Instance.LoadSessionFromFile.Value))
		{
			// room id is actually given in a deeplink to a room
			string roomId = UserSettings.Instance.LoadSessionFromFile.Value;
			UserSettings.Instance.LoadSessionFromFile.Value = "";//clear this setting so it doesn't keep loading

			try
			{
				// The room is subscribed to before joining; if that fails, the error is only
				// logged and the user stays LoggedIn in the selection room.
				await Singletons.NotifyController().Notify.RoomsSystem.StartListeningSpecificAsync(roomId);

				JoinRoom(roomId);
			}
			catch (Exception e)
			{
				DebugOutput.Error($"Error while fetching specific room '{roomId}' info: {e}");
			}
		}
	}

	/// <summary>
	/// Enters the room with this id. It resets input modes, desktop and VR positions, the board
	/// stream and any selections left from an earlier room, stores the id in SessionId and leaves
	/// the selection room. Then it starts a session connection if none exists, or restarts the
	/// existing one. The state becomes InRoom only after that, and the movement modes are checked
	/// against room policy before JoinedRoom is raised.
	/// </summary>
	public void JoinRoom(string id)
	{
		Singletons.UnityLogger().NoteModeForLog("Join Room "+id, "C:\\TeamCity\\buildAgent\\work\\f5ba1c5a5fa701ba\\velletra-unityapp\\AppCollab\\Assets\\SceneControllers\\Scripts\\SessionSelectionController.cs", 282);
		DebugOutput.Info($"Joining room {id}");

		// join sound
		Singletons.GlobalSoundPlayer().PlayClip(AssetsAccessor.Sounds.Instance.StringToAudioClip("waitingToJoin"));

		// reset app modes to defaults
		ResetContextsToExplicitDefaultModes();
		SessionActions.ReturnDesktopToStart();
		SessionActions.ReturnVrToStart();
		Singletons.CoPresenceSender().SetJustEnteredRoom();
		Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Value = null;

		Analytics.CustomEvent("EnterWorkspace");

		//Clear any selection
		Singletons.GetAvailableUIContexts().ForEach(accessor => { if (accessor?.ControllerDataContainer()?.Get<SelectionData>()?.SelectedObject != null) accessor.ControllerDataContainer().Get<SelectionData>().SelectObject(null); });

		UserSettings.Instance.SessionId.Value = id;
		SetSelectionRoomVisibility(false);

		// Opens the controls menu on the first join only, when the user setting asks for it.
		if (UserSettings.Instance.AlwaysOpenControlsScreen.Value && !controlsMenuOpenedOnce)
		{
			controlsMenuOpenedOnce = true;

			foreach (IContextAccessor context in Singletons.GetOneContextForEachDisplaySpace())
			{
				// A desktop context gets the menu only while the desktop view is active; other
				// display spaces always get it.
				if (!context.IsDesktop() || Singletons.ActiveCameraTracker().DesktopViewActive.Value)
				{
					context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Controls Menu"), makerModeOnly: true, spawnInFrontOfUser: true, (go) =>
					{
						go.GetComponent<ControlsMenuBindings>().Setup(context);
					});
				}
			}
		}

		// Each join starts with the user's default mute choice.
		Singletons.SessionController().PermanentMutedState.Value = UserSettings.Instance.DefaultRoomMute.Value;

		// Set up the session, then join the session
		if (Singletons.SessionController().conn == null)
			Singletons.SessionController().StartupConnection();
		else Singletons.SessionController().RestartSession();
		stateData.SessionState.Value = SessionStateData.State.InRoom;
		ValidateMoveStates();

		JoinedRoom?.Invoke(SessionStateData.State.InRoom);
	}

	/// <summary>
	/// Moves the desktop and VR movement modes down a fixed chain while room policy denies the
	/// current one. Each step runs only if the step before left the matching mode, so one call can
	/// move several steps. Example: starting at Fly, with fly and ortho-top denied and ortho-front
	/// allowed, it ends at OrthoFrontToBack. Each chain wraps once and a wrapped mode is not
	/// checked again, so if every policy is denied, GroundWalkHigh ends as GroundWalkHigh and
	/// Teleport ends as Teleport.
	/// </summary>
	private void ValidateMoveStates()
	{
		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.GroundWalkHigh && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkHigh", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.GroundWalkOverShoulder;
		}

		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.GroundWalkOverShoulder && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkOverShoulder", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.GroundWalkFPS;
		}

		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.GroundWalkFPS && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFps", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.FlatMovement;
		}

		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.FlatMovement && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFlat", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.Fly;
		}

		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.Fly && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFly", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.OrthoTopDown;
		}

		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.OrthoTopDown && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:orthoTop", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.OrthoFrontToBack;
		}

		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.OrthoFrontToBack && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:orthoFront", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.OrthoLeftToRight;
		}

		if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.OrthoLeftToRight && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:orthoSide", null))
		{
			UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.GroundWalkHigh;
		}

		//VR
		if (UserSettings.Instance.VrMovementState.Value == CameraSystem.VrMoveState.Teleport && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:teleport", null))
		{
			UserSettings.Instance.VrMovementState.Value = CameraSystem.VrMoveState.HeadWalk;
		}

		if (UserSettings.Instance.VrMovementState.Value == CameraSystem.VrMoveState.HeadWalk && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:walkHead", null))
		{
			UserSettings.Instance.VrMovementState.Value = CameraSystem.VrMoveState.HandWalk;
		}

		if (UserSettings.Instance.VrMovementState.Value == CameraSystem.VrMoveState.HandWalk && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:walkHand", null))
		{
			UserSettings.Instance.VrMovementState.Value = CameraSystem.VrMoveState.HeadFly;
		}

		if (UserSettings.Instance.VrMovementState.Value == CameraSystem.VrMoveState.HeadFly && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:flyHead", null))
		{
			UserSettings.Instance.VrMovementState.Value = CameraSystem.VrMoveState.HandFly;
		}

		if (UserSettings.Instance.VrMovementState.Value == CameraSystem.VrMoveState.HandFly && !RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:flyHand", null))
		{
			UserSettings.Instance.VrMovementState.Value = CameraSystem.VrMoveState.Teleport;
		}
	}

	/// <summary>
	/// Leaves the current room. The work runs in the main-thread queue, and the returned task
	/// completes with true once it has run. The finally block completes the task even if leaving
	/// throws, and that exception is not carried by the task. Afterwards the state is Connecting
	/// and SessionId and SessionName are empty.
	/// </summary>
	public Task ExitSession()
	{
		Singletons.UnityLogger().NoteModeForLog("Leave Room", "C:\\TeamCity\\buildAgent\\work\\f5ba1c5a5fa701ba\\velletra-unityapp\\AppCollab\\Assets\\SceneControllers\\Scripts\\SessionSelectionController.cs", 381);

		// Return value needed
		TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

		Analytics.CustomEvent("ExitWorkspace");

		// All stuff below needs to happen in main thread as it has to do with unity objects being moved out of the house
		Singletons.Scheduler().ExecInMainThread(() =>
		{
			IContextAccessor desktopContext = Singletons.DesktopScenePointerContext();
			if (desktopContext != null)
			{
				// Desktop side menus go back to a fixed layout: tools and users open; stream,
				// object explorer and chat closed.
				DesktopPersistentMenusData menusData = desktopContext.Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();
				if (menusData != null)
				{
					menusData.StreamMenuOpen.Value = false;
					menusData.ObjectExplorerOpen.Value = false;
					menusData.ToolsMenuOpen.Value = true;
					menusData.UsersOpen.Value = true;
					menusData.ChatOpen.Value = false;
				}
			}

			Singletons.GlobalSoundPlayer().PlayClip(AssetsAccessor.Sounds.Instance.StringToAudioClip("exitSpace"));
			try
			{
				// Change UI modes for quick join UI to appear
				ResetContextsToExplicitDefaultModes();
				stateData.SessionState.Value = SessionStateData.State.Connecting;
				DeviceBasedInterfaceProvider.WindowNameChanger().ChangeWindowName("PriraVik (2025.1.22)");

				// Cleanup comm layers for this session
				UserSettings.Instance.SessionId.Value = "";
				UserSettings.Instance.SessionName.Value = "";
				Singletons.SessionController().LocalUserLeaveSession();
			}
			finally
			{
				// Return value needed
				tcs.SetResult(true);
			}
		});

		// Return value needed
		return tcs.Task;
	}

	/// <summary>
	/// Returns each controller and the desktop pointer to its explicit default mode and closes all
	/// screen and spatial popups; the null checks skip any missing context or popup manager. Shared
	/// by JoinRoom and ExitSession.
	/// </summary>
	void ResetContextsToExplicitDefaultModes()
	{
		Singletons.LeftControllerContext()?.Get<ModeController>()?.ReturnToExplicitDefaultMode();
		Singletons.RightControllerContext()?.Get<ModeController>()?.ReturnToExplicitDefaultMode();
		Singletons.DesktopScenePointerContext()?.Get<ModeController>()?.ReturnToExplicitDefaultMode();

		ScreenUi_Popups.Popups?.CloseAllPopups();
		SpatialUi_Popups.Popups?.CloseAllPopups();
	}

	/// <summary>
	/// Only writes the InRoomSelection setting: true from SetInSelectionMenu, false from JoinRoom.
	/// </summary>
	void SetSelectionRoomVisibility(bool inSelectionRoom)
	{
		UserSettings.Instance.InRoomSelection.Value = inSelectionRoom;
	}
}
