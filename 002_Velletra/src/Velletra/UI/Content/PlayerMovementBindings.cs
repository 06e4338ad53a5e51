/*
 * Fills the movement settings menu with its dropdown lists, current values and toggles, each
 * registered in the inherited tables under the key the menu reads. The desktop and VR movement
 * lists hold only the modes whose room policy passes, so either list can end up empty. Most
 * entries point straight at UserSettings.Instance, so edits in the menu write through to the user
 * settings. A few entries are inverted or rescaled views of one setting, and one is a local flag
 * driven by the desktop movement mode.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;

namespace Velletra.UI.Content
{
	public class PlayerMovementBindings : MenuBindingsAttachment
	{

		/// <summary>
		/// True only while the desktop mode is GroundWalkOverShoulder;
		/// DesktopMovementStateOnChangedEvent sets it, and it is exposed as CameraOffsetVisible.
		/// </summary>
		private Setting<bool> cameraOffsetVisible;

		private void Awake()
		{

			// Each option's value is the enum member name as text, and the second argument is the
			// label the menu shows; options are added in this fixed order.
			var desktopMoveOptions = new NotifyList<DropdownOption>();
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkHigh"))
				desktopMoveOptions.Add(new DropdownOption(nameof(DesktopMoveState.GroundWalkHigh), "Walk"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFps"))
				desktopMoveOptions.Add(new DropdownOption(nameof(DesktopMoveState.GroundWalkFPS), "Walk - 1st Person"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkOverShoulder"))
				desktopMoveOptions.Add(new DropdownOption(nameof(DesktopMoveState.GroundWalkOverShoulder), "Walk - Interactive"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFlat"))
				desktopMoveOptions.Add(new DropdownOption(nameof(DesktopMoveState.FlatMovement), "Flat Movement"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFly"))
				desktopMoveOptions.Add(new DropdownOption(nameof(DesktopMoveState.Fly), "Flying"));

			dropdownItemLists["CameraMovementOptions"] = desktopMoveOptions;
			dropdownValues["CameraMovement"] = UserSettings.Instance.DesktopMovementState.EnumSettingToStringSetting();

			var vrMoveOptions = new NotifyList<DropdownOption>();
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:teleport"))
				vrMoveOptions.Add(new DropdownOption(nameof(VrMoveState.Teleport), "Teleport"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:walkHead"))
				vrMoveOptions.Add(new DropdownOption(nameof(VrMoveState.WalkHeadGaze), "Look to Walk"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:walkHand"))
				vrMoveOptions.Add(new DropdownOption(nameof(VrMoveState.WalkHand), "Point to Walk"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:flyHead"))
				vrMoveOptions.Add(new DropdownOption(nameof(VrMoveState.FlyHeadGaze), "Look to Fly"));
			if (RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("scene:playerMovement:spatial:flyHand"))
				vrMoveOptions.Add(new DropdownOption(nameof(VrMoveState.FlyHand), "Point to Fly"));

			dropdownItemLists["VrMovementOptions"] = vrMoveOptions;
			dropdownValues["VrMovement"] = UserSettings.Instance.VrMovementState.EnumSettingToStringSetting();

			changeableBools["SideButtonsSlide"] = UserSettings.Instance.SideButtonsSlide;
			// Both keys view one stored bool, and SideButtonsRotate is its negation in both
			// directions, so turning Rotate on stores false in SideButtonsSlide and the two
			// toggles never agree.
			changeableBools["SideButtonsRotate"] = new TranslatingBidirSetting<bool, bool>(UserSettings.Instance.SideButtonsSlide, b => !b, b => !b);
			bools["RotatingWithSideButtons"] = UserSettings.Instance.SideButtonsSlide.Inverse();

			dropdownItemLists["VrTurnOptions"] = new NotifyList<DropdownOption>
			{
			new DropdownOption(nameof(VrTurnState.SmoothTurn),            "Smooth"),
				new DropdownOption(nameof(VrTurnState.ClickTurn45),           "45 Degrees"),
				new DropdownOption(nameof(VrTurnState.ClickTurn90),           "90 Degrees"),
			};

			dropdownValues["VrTurn"] = UserSettings.Instance.TurnDegrees.EnumSettingToStringSetting();

			changeableBools["TeleportWithLine"] = UserSettings.Instance.TeleportWithLine;
			// Same pairing as the side buttons: Arc is the negated view of TeleportWithLine, so
			// the two toggles act as one choice.
			changeableBools["TeleportWithArc"] = new TranslatingBidirSetting<bool, bool>(UserSettings.Instance.TeleportWithLine, b => !b, b => !b);
			changeableBools["JumpTeleport"] = UserSettings.Instance.JumpTeleport;
			changeableFloats["ShoulderOffset"] = UserSettings.Instance.ShoulderOffset;

			cameraOffsetVisible = new Setting<bool>();
			bools["CameraOffsetVisible"] = cameraOffsetVisible;
			// DisposeOnDestroy ties the subscription to this component, so the handler that drives
			// cameraOffsetVisible is released along with the menu.
			UserSettings.Instance.DesktopMovementState.Bind(DesktopMovementStateOnChangedEvent).DisposeOnDestroy(this);

			// The translation ignores the loader value and returns DeviceInfo.Info.HasSpatial;
			// XRLoader only supplies the setting it derives from.
			bools["XRMovementOptionsVisible"] = UserSettings.Instance.XRLoader.Translating(xr => DeviceInfo.Info.HasSpatial);

			// FOV
			const float fovRange = 30f;
			// Maps the stored field of view in degrees onto a -1 to 1 slider and back, over a 30
			// degree span starting at 55: 55 reads as -1, 70 reads as (70 - 55) / 30 * 2 - 1 = 0,
			// 85 reads as 1, and slider 0.5 writes 55 + 1.5 / 2 * 30 = 77.5.
			var bidirsetting = new TranslatingBidirSetting<float, float>(UserSettings.Instance.FieldOfView, fov => (fov - 55) / fovRange * 2 - 1, input => 55 + (input + 1) / 2 * fovRange);
			changeableFloats["FieldOfView"] = bidirsetting;
			// The label truncates the angle, so 77.5 displays as 77°.
			strings["CurrentFoV"] = UserSettings.Instance.FieldOfView.Translating(fov => $"{(int)fov}°");
		}

		private void DesktopMovementStateOnChangedEvent(DesktopMoveState newvalue, DesktopMoveState oldvalue)
		{
			// Any other desktop mode hides the camera offset control.
			cameraOffsetVisible.Value = newvalue == DesktopMoveState.GroundWalkOverShoulder;
		}
	}
}
