// Stand-in for UnityEngine.XR.InputDevices: the connected XR devices, those of the host's headset
// (UnityHost.HostXr) while a loader runs; deviceConnected is raised as a loader connects them.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine.XR
{
    /// <summary>Finds XR input devices.</summary>
    public static class InputDevices
    {
        public static event Action<InputDevice> deviceConnected;

        /// <summary>Fills <paramref name="inputDevices"/> with the connected devices.</summary>
        public static void GetDevices(List<InputDevice> inputDevices)
        {
            if (inputDevices == null)
            {
                throw new ArgumentNullException(nameof(inputDevices));
            }
            inputDevices.Clear();
            foreach (HostXrDevice device in HostXr.All)
            {
                if (device.Connected)
                {
                    inputDevices.Add(new InputDevice(device));
                }
            }
        }

        /// <summary>The device tracked at a node; the invalid device where nothing is connected.</summary>
        public static InputDevice GetDeviceAtXRNode(XRNode node)
        {
            switch (node)
            {
                case XRNode.Head:
                case XRNode.CenterEye:
                case XRNode.LeftEye:
                case XRNode.RightEye:
                    return new InputDevice(HostXr.Head);
                case XRNode.LeftHand:
                    return new InputDevice(HostXr.LeftHand);
                case XRNode.RightHand:
                    return new InputDevice(HostXr.RightHand);
                default:
                    return new InputDevice();
            }
        }

        internal static void RaiseConnected(InputDevice device)
        {
            deviceConnected?.Invoke(device);
        }
    }
}
