// Stand-in for HTC's Vive Input Utility: no Vive controller is connected on this machine, so no
// button is pressed, the pad axis is centred and haptic pulses go nowhere.
using UnityEngine;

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
        public static bool GetPress(HandRole role, ControllerButton button)
        {
            return false;
        }

        public static Vector2 GetPadAxis(HandRole role)
        {
            return Vector2.zero;
        }

        public static void TriggerHapticPulse(HandRole role, ushort intensity)
        {
        }
    }
}
