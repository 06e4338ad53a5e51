/*
 * Static entry points for session actions the UI invokes: exiting and logging out through
 * confirmation dialogs, returning desktop or VR cameras to the room's home transform, posting
 * transient events (mute, follow, stream request, ping, highlight), undo and redo, and placement
 * in front of the camera. Most methods reach shared services through Singletons rather than
 * holding state. The exception is liveHighlights, which tracks objects with an active highlight so
 * that repeated requests are ignored until the scheduled cancel runs.
 */
using System;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.LiveRoomSystem;
using Velletra.UI.Content;
using UnityEngine;
using CameraSystem = Velletra.EngineConnector.CameraSystem;

public class SessionActions {
	/// <summary>
	/// Ids with a highlight currently posted; SendObjectHighlight adds them and its scheduled task
	/// removes them.
	/// </summary>
	static Set<PropertyId> liveHighlights = new Set<PropertyId>();

	/// <summary>
	/// Quits right after handing the url to the system browser.
	/// </summary>
	public static void OpenBrowserSSO(string url)
	{
		OpenUrl(url);
		Application.Quit();
	}

	public static void ExitRoomModel(IContextAccessor context) {
		DialogHelper.Create.YesOrNo(
			context,
			"yesorno", "",
			"Are you sure you want to exit?",
			"Yes", "No",
			() => { Singletons.SessionSelectionController().ExitSession(); }, 
			null);
	}

	public static void ExitAndLogoutGuest(IContextAccessor context)
	{
		DialogHelper.Create.YesOrNo(
			context,
			"yesorno", "",
			"Are you sure you want to exit?",
			"Yes", "No",
			ExitAndLogout, 
			null);
	}

	public static void ExitAndLogout()
	{
		// Clears both the session token and its saved copy before leaving the session.
		UserSettings.Instance.Token.Value = null;
		UserSettings.Instance.SavedToken.Value = null;
		Singletons.SessionSelectionController().ExitSession();
	}

	public static void MuteModel(bool mute) {
		Singletons.SessionController().PermanentMutedState.Value = mute;
	}

	public static void ReturnDesktopToStart() {
		if (!DeviceInfo.Info.HasScreen)
			return;

		if (Singletons.DeviceInitManager().Device.Spectator != null) {
			var camType = Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value;
			// Orthographic views reset to the front view, perspective and third-person types keep
			// their type, and anything else falls back to perspective.
			CameraSystem.CameraType ct = camType switch {
				CameraSystem.CameraType.Perspective => CameraSystem.CameraType.Perspective,
				CameraSystem.CameraType.ThirdPersonShooter => CameraSystem.CameraType.ThirdPersonShooter,
				CameraSystem.CameraType.ThirdPersonRPG => CameraSystem.CameraType.ThirdPersonRPG,
				CameraSystem.CameraType.OrthoFrontToBack => CameraSystem.CameraType.OrthoFront,
				CameraSystem.CameraType.OrthoTopDown => CameraSystem.CameraType.OrthoFront,
				CameraSystem.CameraType.OrthoLeftToRight => CameraSystem.CameraType.OrthoFront,
				_ => CameraSystem.CameraType.Perspective
			};

			var resetCam = new ResetCameraToDefault {
				camType = ct
			};

			// Without a home transform, the strategy is added with only the camera type set.
			var data = Singletons.SessionController()?.PropertiesSystem?.SearchForTransformProperty(new PropertyId("/users/home"));
			if (data != null && data.Current.Value.Value != null) {
				var d = TransformCompleteConverters.CompleteToLookAt(data.Current.Value.Value);
				resetCam.cameraEye = d.eye;
				resetCam.cameraLookat = d.lookAt;
				DebugOutput.Info($"Reset to {resetCam.cameraEye} > {resetCam.cameraLookat}");
			}

			Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(resetCam);
		}
	}

	public static void ReturnVrToStart()
	{
		if (Singletons.EyePosition()?.GetComponent<SpatialCameraStateContainer>() != null) {
			var data = Singletons.SessionController()?
				.PropertiesSystem?
				.SearchForTransformProperty(new PropertyId("/users/home"));
			// Eye height above the rig origin, taken as the y of the rig-to-eye vector; it is
			// added to the home eye position to form the jump target.
			var originDiff = Singletons.CameraRigTransform().position.FromTo(Singletons.EyePosition().position).y;
			//Calibration assumes eyeposition will not be moved up or down
			var targetPos = new Vector3(0f, originDiff, 0f);
			if (data != null && data.Current.Value.Value != null) {
				var d = TransformCompleteConverters.CompleteToLookAt(data.Current.Value.Value);
				targetPos += d.eye.ToVec3();
			}
			
			Singletons.EyePosition().GetComponent<SpatialCameraStateContainer>().CameraManager.AddStrategy(new TeleportToPoint { 
				PointToJumpTo = targetPos
			});
			// Turns by the negative of the rig's yaw, so a rig at 30 degrees gets a -30 turn back
			// toward zero.
			Singletons.EyePosition().GetComponent<SpatialCameraStateContainer>().CameraManager.AddStrategy(new FixedRotate { 
				DegreesToTurn = -Singletons.CameraRigTransform().eulerAngles.y
			});
		}
	}

	public static void MuteRemoteUserGlobal(string connId) {
		var muteReq = new TransientEvent {
			UserMuteRequest = new EvRequestMuteUser {
				V1 = new EvRequestMuteUser.Types.V1 {
					ConnectionId = connId,
					Muted = true
				}
			}
		};

		Singletons.SessionController()
			.PostTransient(muteReq);
	}

	public static void RequestAllUsersFollowMe()
	{
		var req = new TransientEvent {
			RequestFollowUser = new EvRequestFollowUser {
				V1 = new EvRequestFollowUser.Types.V1 {
					ConnectionId = Singletons.SessionController().UsersController.LocalUser.Value?.User?.ConnectionId ?? ""
				}
			}
		};
		Singletons.SessionController().PostTransient(req);
	}

	public static void RequestAllUsersStream(string streamJson) {
	    var muteReq = new TransientEvent {
	        RequestUserStream = new EvRequestUserStream {
	            V1 = new EvRequestUserStream.Types.V1 {
                    RequestOption = EvRequestUserStream.Types.V1.Types.StreamRequestOption.WaitForAllUsersToAccept,
	            }
	        }
	    };

	    Singletons.SessionController()
	        .PostTransient(muteReq);
	}

	public static void MuteAllRemoteUsers() {
		foreach (var user in Singletons.SessionController().UsersController.AllUsers) {
			// The local user is skipped, so only remote connections get a mute request.
			if (!user.IsLocalUser) {
				MuteRemoteUserGlobal(user.User.ConnectionId);
			}
		}
	}

	public static void SendPing(Vector3 pos) {
		var evt = new TransientEvent()
		{
			UserPing = new EvUserCommPing()
			{
				V1 = new EvUserCommPing.Types.V1()
				{
					Color = Singletons.SessionController().UsersController.LocalUser?.Value?.User?.User?.UserData?.Value?.AvatarSelection?.PrimaryColor.ToPb() 
					        ?? Color4F.Cyan.ToPb(),
					Position = pos.ToFloat3().ToPb()
				}
			}
		};

		Singletons.SessionController().PostTransient(evt);
	}
	public static void SendObjectHighlight(PropertyId objectIdToHighlight, PartHighlightDataLive highlightData, float cancelAfterDuration) {
		// A second request for an object that is already highlighted is dropped until the first
		// one's cancel task has run.
		if (liveHighlights.Contains(objectIdToHighlight))
			return;
		
		liveHighlights.Insert(objectIdToHighlight);
		
		var op = new OpSetPartHighlightLive(objectIdToHighlight) {
			HighlightData = highlightData,
			Set = true
		};
		
		var opl = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
		opl.PostAsTransient();

		// After cancelAfterDuration the id is freed for new highlights and the posted op is
		// cancelled.
		Singletons.Scheduler().BaseScheduler.InsertTask(cancelAfterDuration, () => {
			liveHighlights.Remove(objectIdToHighlight);
			opl.Cancel();
		});
	}

	public static void UndoModel() {
		if (Singletons.SessionController().UndoRedoStack != null) {
			// Runs only when the undoable counter is set; the popped entry's op ids are then
			// posted for removal as an Undo.
			if (Singletons.SessionController().UndoRedoStack.UndoableCommandsCounter.IsSetSetting.Value) {
				var undoOp = Singletons.SessionController().UndoRedoStack.PopNextUndo();
				Singletons.SessionController().PostOperation(new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Undo) {
					OpsToRemove = undoOp.OpIds,
				});
			}		
		}
	}

	public static void RedoModel() {
		if (Singletons.SessionController().UndoRedoStack != null) {
			// Mirrors UndoModel, using the redo counter and stack and posting a Redo removal.
			if (Singletons.SessionController().UndoRedoStack.RedoableCommandsCounter.IsSetSetting.Value) {
				var redoOp = Singletons.SessionController().UndoRedoStack.PopNextRedo();
				Singletons.SessionController().PostOperation(new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Redo) {
					OpsToRemove = redoOp.OpIds,
				});
			}
		}
	}

	public static void OpenUrl(string url) {
		Application.OpenURL(url);
	}

	public static Vector3 PosRelativeToCamera(IContextAccessor context) { 
		// Desktop contexts use the spectator camera and any other controller type uses the eye
		// position; the result is 3 units along its forward.
		var camera = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera.transform;
		if (context.ControllerType != ContextIdentifier.ControllerType.Desktop)
			camera = Singletons.DeviceInitManager().Device.EyePosition;
		
		return camera.transform.position + camera.transform.forward * 3f;
	}

	public static Vector3 RotRelativeToCamera(IContextAccessor context) {
		var camera = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera.transform;
		if (context.ControllerType != ContextIdentifier.ControllerType.Desktop)
			camera = Singletons.DeviceInitManager().Device.EyePosition;
		
		// Adds 180 to every axis, then ConstrainRot zeroes x and z. Example: an eye yaw of 30
		// gives (0, 210, 0), the yaw turned half a circle.
		return ConstrainRot(camera.transform.eulerAngles + new Vector3(180, 180, 180));
	}

	public static Vector3 ConstrainPos(Vector3 pos) {
		return SpawnPosConstraints.Constrain(pos);
	}

	public static Vector3 ConstrainRot(Vector3 rot) {
		return SpawnRotConstraints.Constrain(rot);
	}

	public static void DisplayLoDInfo() {
		// The dialog is shown unless the device is a phone or tablet on a dev or stage build.
		if (!((DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone ||
		       DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Tablet) &&
		      AppInfo.DevOrStageBuild)) {
			DialogHelper.CreateFor.Screen.OkMessage( "lodmsg", "Level of Detail Info", Singletons.LODController().DescribeCurrentState());
		}
	}

	/// <summary>
	/// Per-axis lock: Constrain sets each locked component to 0 and returns the changed copy, since
	/// Vector3 is passed by value.
	/// </summary>
	public struct lockedXYZ {
		public bool x, y, z;

		public lockedXYZ(bool newX, bool newY, bool newZ) { 
			x = newX; y = newY; z = newZ;
		}

		public Vector3 Constrain(Vector3 input) {
			if (x)
				input.x = 0;
			if (y)
				input.y = 0;
			if (z)
				input.z = 0;
			return input;
		}
	}
	/// <summary>
	/// Spawn rotation keeps only yaw; spawn position has no axis locked.
	/// </summary>
	static lockedXYZ SpawnRotConstraints = new lockedXYZ( true, false, true );
	static lockedXYZ SpawnPosConstraints = new lockedXYZ( false, false, false );
}
