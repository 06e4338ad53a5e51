// Stand-in for the Tilt Five SDK's wand input: no Tilt Five glasses or wand are connected on this
// machine, so every button reads released, the trigger reads 0 and the stick is centred.
using UnityEngine;

namespace TiltFive
{
    public enum ControllerIndex
    {
        Right,
        Left
    }

    public static class Input
    {
        public enum WandButton
        {
            T5,
            One,
            Two,
            Y,
            B,
            A,
            X,
            Stick
        }

        public static bool GetButton(WandButton button, ControllerIndex controllerIndex = ControllerIndex.Right)
        {
            return false;
        }

        public static bool GetButtonDown(WandButton button, ControllerIndex controllerIndex = ControllerIndex.Right)
        {
            return false;
        }

        public static bool GetButtonUp(WandButton button, ControllerIndex controllerIndex = ControllerIndex.Right)
        {
            return false;
        }

        public static float GetTrigger(ControllerIndex controllerIndex = ControllerIndex.Right)
        {
            return 0f;
        }

        public static Vector2 GetStickTilt(ControllerIndex controllerIndex = ControllerIndex.Right)
        {
            return Vector2.zero;
        }
    }
}
