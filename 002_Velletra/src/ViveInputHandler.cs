/*
 * Copies the Vive controller state for the context's hand into the shared input fields on each
 * update, using one button query per field and the pad axis for the position.
 */
using Velletra.EngineConnector;
using HTC.UnityPlugin.Vive;
using UnityEngine;

public class ViveInputHandler : ControllerInputHandler
{
	protected override void UpdateInputValues()
	{
		HandRole controllerRole = this.Context.ControllerType == ContextIdentifier.ControllerType.LeftHand ? HandRole.LeftHand : HandRole.RightHand;
		TriggerDown.Value = ViveInput.GetPress(controllerRole, ControllerButton.Trigger);

		MenuButtonDown.Value = ViveInput.GetPress(controllerRole, ControllerButton.Menu);
		GripDown.Value = ViveInput.GetPress(controllerRole, ControllerButton.Grip);
		// Touching and pressing the pad are separate buttons, so a touched pad can read as
		// unpressed.
		TrackpadTouched.Value = ViveInput.GetPress(controllerRole, ControllerButton.PadTouch);
		TrackpadPressed.Value = ViveInput.GetPress(controllerRole, ControllerButton.Pad);
		TrackpadPos.Value = ViveInput.GetPadAxis(controllerRole);
	}
}
