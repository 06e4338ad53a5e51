/*
 * Binds the local user's camera state, whether a camera can be turned on, AR mode and tooltips,
 * and toggles the local camera stream on request.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.EngineConnector;
using Velletra.RtcCommon;

namespace Velletra.UI.Widgets
{
	public class LocalUserCameraControlBindings : MenuBindingsAttachment
	{
		IReadonlySetting<bool> camState;
		MultiWrappedSettingAnd cameraExistsToTurnOn;

        TranslatingSetting<string, bool> cameraSelected;

		void Awake()
		{
			// Follows the current local comm user's CameraStreamActive, reading false while there
			// is no user.
			camState = Singletons.SessionController().LocalCommUser.SubSettingReadonly(comm => comm?.CameraStreamActive ?? new Setting<bool>(false), false);

			bools["CameraOn"] = camState;

            var cameraManager = Singletons.DeviceInitManager().Device.CameraResourceManager;
            
            // An empty selection or the exact "None" device entry counts as no camera selected.
            cameraSelected = new TranslatingSetting<string, bool>(UserSettings.Instance.VideoCameraInputDeviceSelection, (s) => (!string.IsNullOrEmpty(s) && !s.Equals("{\"id\":\"\",\"name\":\"None\"}")) ? true : false);

			// Without a camera resource manager, availability is treated as true, so only the
			// selection decides.
			cameraExistsToTurnOn = cameraSelected.AndSetting(cameraManager == null ? new Setting<bool>(true): cameraManager.CameraAvailable);

			bools["CameraExistsToTurnOn"] = cameraExistsToTurnOn;
			
			var inArMode = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode;
			bools["InScreenAr"] = inArMode;
			strings["CameraDisabledTooltip"] = inArMode.Translating(ar => ar ? "Cannot use camera while in AR mode" : "Select Camera Source");
			
			strings["DefaultCameraTooltip"] = camState.Translating(camOn => camOn ? "Turn Off Camera" : "Turn On Camera");
		}

		public void ToggleCamera()
		{
			if (cameraSelected.Value)
			{
				var localCommUser = Singletons.SessionController().LocalCommUser.Value;

				// Requests the opposite of the current stream state; nothing happens with no local
				// comm user.
				localCommUser?.UpdateLocalUserCameraStreamState(!camState.Value);
			}
		}
	}
}
