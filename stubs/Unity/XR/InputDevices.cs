// Stand-in for UnityEngine.XR.InputDevices: the list of connected XR devices, which is empty on this machine
// (no headset); deviceConnected is never raised.
using System;
using System.Collections.Generic;

namespace UnityEngine.XR
{
    /// <summary>Finds XR input devices.</summary>
    public static class InputDevices
    {
        public static event Action<InputDevice> deviceConnected;

        /// <summary>Clears <paramref name="inputDevices"/>: no devices are connected.</summary>
        public static void GetDevices(List<InputDevice> inputDevices)
        {
            if (inputDevices == null)
            {
                throw new ArgumentNullException(nameof(inputDevices));
            }
            inputDevices.Clear();
        }

        /// <summary>The device at a node: the invalid device, as nothing is tracked.</summary>
        public static InputDevice GetDeviceAtXRNode(XRNode node)
        {
            return new InputDevice();
        }
    }
}
