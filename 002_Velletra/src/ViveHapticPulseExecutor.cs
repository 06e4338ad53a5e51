/*
 * Triggers a Vive haptic pulse on this component's hand, with the value passed scaled by pulse
 * type.
 */
using UnityEngine;
using HTC.UnityPlugin.Vive;

public class ViveHapticPulseExecutor : ControllerAttachment, IHapticPulseExecutor
{
	public void HapticPulse(HapticPulseType pulse)
	{
		HandRole controllerRole = this.Context.ControllerType == ContextIdentifier.ControllerType.LeftHand ? HandRole.LeftHand : HandRole.RightHand;
		// None or an unknown type still sends a pulse with 0; 65000 stays under the ushort limit
		// of 65535.
		ushort strength = 0;
		if (pulse == HapticPulseType.SingleTick)
		{
			strength = 15000;
		}
		else if (pulse == HapticPulseType.ShortBurst)
		{
			strength = 35000;
		}
		else if (pulse == HapticPulseType.LongBurst)
		{
			strength = 65000;
		}
		ViveInput.TriggerHapticPulse(controllerRole, strength);
	}
}
