/*
 * Sends short haptic impulses to the Unity XR controller for this component's hand, with the pulse
 * type choosing the duration.
 */
using UnityEngine;
using UnityEngine.XR;

public class UnityXrHapticPulseExecutor : ControllerAttachment, IHapticPulseExecutor
{
	private InputDevice device;
	private bool deviceAssigned;
	public void HapticPulse(HapticPulseType pulse)
	{
		if (pulse == HapticPulseType.None)
		{
			return;
		}

		if (!deviceAssigned)
		{
			bool LeftHand = this.Context.ControllerType == ContextIdentifier.ControllerType.LeftHand;
			device = InputDevices.GetDeviceAtXRNode(LeftHand ? XRNode.LeftHand : XRNode.RightHand);

			// We don't have haptic capability; don't Pulse()
			if (device.characteristics == 0 || (device.TryGetHapticCapabilities(out var capabilities) && !capabilities.supportsImpulse))
			{
				return;
			}
			deviceAssigned = true;
		}
		float length = 0.0f;
		if (pulse == HapticPulseType.SingleTick)
		{
			// Durations in seconds are 0.015, 0.035 and 0.065; any other type sends 0.
			length = .15f * .1f;
		}
		else if (pulse == HapticPulseType.ShortBurst)
		{
			length = 0.35f * .1f;
		}
		else if (pulse == HapticPulseType.LongBurst)
		{
			length = 0.65f * .1f;
		}
		// Channel 0 at 35% amplitude.
		device.SendHapticImpulse(0, 0.35f, length);
	}
}
