/*
 * Reads a Unity XR controller on each update and writes trigger, menu, grip and thumb-axis values
 * into the shared controller input fields. The device for the context's hand is looked up until it
 * is valid and then kept. The current VR device then selects one of three mappings, which differ
 * in which button counts as menu and which 2D axis drives the trackpad values.
 */
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.XR;

// Windows controls are assigned according to: https://learn.microsoft.com/en-us/windows/mixed-reality/develop/unity/case-study-mr-input-in-unity
// Fallback controls are assigned according to: https://docs.unity3d.com/Packages/com.unity.xr.oculus@4.1/manual/standardized-input-actions.html
public class UnityXrInputHandler : ControllerInputHandler
{
	private InputDevice device;
	private bool deviceAssigned;
	protected override void UpdateInputValues()
	{
		// Until a valid device appears no values are written, so the fields keep their previous
		// state; the lookup repeats on every update.
		if (!deviceAssigned) 
		{
			bool LeftHand = this.Context.ControllerType == ContextIdentifier.ControllerType.LeftHand;
			device = InputDevices.GetDeviceAtXRNode(LeftHand ? XRNode.LeftHand : XRNode.RightHand);
			if (!device.isValid) return;
			deviceAssigned = true;
		}

		// Rift uses the Oculus mapping, Windows Mixed Reality its own, and any other device the
		// default.
		if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Rift)
		{
			OculusInput(device);
		}
		else if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.WindowsMr)
		{
			WMRInput(device);
		}
		else
		{
			DefaultInput(device);
		}
	}

	private void WMRInput(InputDevice dev)
	{
		// Each value is written only when the device reports that feature, so an unsupported
		// control keeps its last value.
		if (dev.TryGetFeatureValue(CommonUsages.triggerButton, out bool triggerPressed)) { TriggerDown.Value = triggerPressed; }


		if (dev.TryGetFeatureValue(CommonUsages.menuButton, out bool menuPressed)) { MenuButtonDown.Value = menuPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.gripButton, out bool gripPressed)) { GripDown.Value = gripPressed; }
		// This mapping reads the secondary 2D axis and its click for the trackpad values, where
		// the other mappings use the primary axis.
		if (dev.TryGetFeatureValue(CommonUsages.secondary2DAxisClick, out bool trackPressed)) { TrackpadPressed.Value = trackPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.secondary2DAxis, out Vector2 thumbstickAny))
		{
			// Touched needs a magnitude above 0.1: (0.05, 0.05) is about 0.07 and reads as
			// untouched, while (0.1, 0.1) is about 0.14 and reads as touched.
			TrackpadTouched.Value = (thumbstickAny.magnitude > .1f);
			TrackpadPos.Value = thumbstickAny;
		}
	}

	private void DefaultInput(InputDevice dev)
	{

		if (dev.TryGetFeatureValue(CommonUsages.triggerButton, out bool triggerPressed)) { TriggerDown.Value = triggerPressed; }


		if (dev.TryGetFeatureValue(CommonUsages.menuButton, out bool menuPressed)) { MenuButtonDown.Value = menuPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.gripButton, out bool gripPressed)) { GripDown.Value = gripPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.primary2DAxisClick, out bool trackPressed)) { TrackpadPressed.Value = trackPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.primary2DAxis, out Vector2 thumbstickAny))
		{
			TrackpadTouched.Value = (thumbstickAny.magnitude > .1f);
			TrackpadPos.Value = thumbstickAny;
		}
	}

	private void OculusInput(InputDevice dev)
	{

		if (dev.TryGetFeatureValue(CommonUsages.triggerButton, out bool triggerPressed)) { TriggerDown.Value = triggerPressed; }


		// Here the primary button, not the menu button, sets MenuButtonDown.
		if (dev.TryGetFeatureValue(CommonUsages.primaryButton, out bool menuPressed)) { MenuButtonDown.Value = menuPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.gripButton, out bool gripPressed)) { GripDown.Value = gripPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.primary2DAxisClick, out bool trackPressed)) { TrackpadPressed.Value = trackPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.primary2DAxis, out Vector2 thumbstickAny))
		{
			TrackpadTouched.Value = (thumbstickAny.magnitude > .1f);
			TrackpadPos.Value = thumbstickAny;
		}
	}

	/// <summary>
	/// Same feature mapping as OculusInput.
	/// </summary>
	private void FocusInput(InputDevice dev)
	{

		if (dev.TryGetFeatureValue(CommonUsages.triggerButton, out bool triggerPressed)) { TriggerDown.Value = triggerPressed; }


		if (dev.TryGetFeatureValue(CommonUsages.primaryButton, out bool menuPressed)) { MenuButtonDown.Value = menuPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.gripButton, out bool gripPressed)) { GripDown.Value = gripPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.primary2DAxisClick, out bool trackPressed)) { TrackpadPressed.Value = trackPressed; }
		if (dev.TryGetFeatureValue(CommonUsages.primary2DAxis, out Vector2 thumbstickAny))
		{
			TrackpadTouched.Value = (thumbstickAny.magnitude > .1f);
			TrackpadPos.Value = thumbstickAny;
		}
	}
}
