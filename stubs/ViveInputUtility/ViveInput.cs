// Stand-in for HTC's Vive Input Utility: reads the hand controllers of the headset the OpenVR loader started
// (the host's UnityHost.HostXr devices); with no loader running nothing is pressed and pulses go nowhere.
using UnityEngine;
using UnityEngine.XR;
using UnityHost;

namespace HTC.UnityPlugin.Vive
{
    public enum HandRole
    {
        RightHand,
        LeftHand
    }

    public enum ControllerButton
    {
        None,
        Trigger,
        Pad,
        PadTouch,
        Grip,
        Menu
    }

    public static class ViveInput
    {
        private static InputDevice Device(HandRole role)
        {
            return InputDevices.GetDeviceAtXRNode(role == HandRole.LeftHand ? XRNode.LeftHand : XRNode.RightHand);
        }

        public static bool GetPress(HandRole role, ControllerButton button)
        {
            InputDevice device = Device(role);
            bool pressed;
            switch (button)
            {
                case ControllerButton.Trigger:
                    device.TryGetFeatureValue(CommonUsages.triggerButton, out pressed);
                    return pressed;
                case ControllerButton.Pad:
                    device.TryGetFeatureValue(CommonUsages.primary2DAxisClick, out pressed);
                    return pressed;
                case ControllerButton.PadTouch:
                    return GetPadAxis(role) != Vector2.zero;
                case ControllerButton.Grip:
                    device.TryGetFeatureValue(CommonUsages.gripButton, out pressed);
                    return pressed;
                case ControllerButton.Menu:
                    device.TryGetFeatureValue(CommonUsages.menuButton, out pressed);
                    return pressed;
                default:
                    return false;
            }
        }

        public static Vector2 GetPadAxis(HandRole role)
        {
            Device(role).TryGetFeatureValue(CommonUsages.primary2DAxis, out Vector2 axis);
            return axis;
        }

        /// <summary>A pulse of the given strength (0..3999 microseconds), as an impulse on the controller.</summary>
        public static void TriggerHapticPulse(HandRole role, ushort intensity)
        {
            Device(role).SendHapticImpulse(0, Mathf.Clamp01(intensity / 3999f), intensity / 1000000f);
        }
    }
}
