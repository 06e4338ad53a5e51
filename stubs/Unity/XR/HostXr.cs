// Part of the Unity engine stand-in: the XR headset and its two hand controllers, whose state the host
// (example program, tests) sets, as HostInput does for mouse and keyboard. An XR loader connects them when
// it starts (while the headset is attached) and disconnects them when it stops; InputDevices and the
// pose drivers read them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;

namespace UnityHost
{
    public static class HostXr
    {
        /// <summary>Whether a headset is plugged in; a loader can't start without one.</summary>
        public static bool HeadsetAttached { get; set; } = true;

        public static readonly HostXrDevice Head = new HostXrDevice(InputDeviceCharacteristics.HeadMounted | InputDeviceCharacteristics.TrackedDevice);
        public static readonly HostXrDevice LeftHand = new HostXrDevice(InputDeviceCharacteristics.HeldInHand | InputDeviceCharacteristics.Left | InputDeviceCharacteristics.TrackedDevice | InputDeviceCharacteristics.Controller);
        public static readonly HostXrDevice RightHand = new HostXrDevice(InputDeviceCharacteristics.HeldInHand | InputDeviceCharacteristics.Right | InputDeviceCharacteristics.TrackedDevice | InputDeviceCharacteristics.Controller);

        /// <summary>The name of the running loader's device; null while none runs.</summary>
        public static string LoadedDevice { get; private set; }

        internal static IEnumerable<HostXrDevice> All { get { return new[] { Head, LeftHand, RightHand }; } }

        /// <summary>Connects the headset and controllers under the given names (a loader's start).</summary>
        internal static void Connect(string deviceName, string headsetName, string controllerName)
        {
            LoadedDevice = deviceName;
            Head.Name = headsetName;
            LeftHand.Name = controllerName + " - Left";
            RightHand.Name = controllerName + " - Right";
            foreach (HostXrDevice device in All)
            {
                device.Connected = true;
                InputDevices.RaiseConnected(new InputDevice(device));
            }
        }

        internal static void Disconnect()
        {
            LoadedDevice = null;
            foreach (HostXrDevice device in All)
            {
                device.Connected = false;
            }
        }

        /// <summary>Unplugs and resets everything, for a fresh start (tests).</summary>
        public static void Reset()
        {
            HeadsetAttached = true;
            Disconnect();
            foreach (HostXrDevice device in All)
            {
                device.Reset();
            }
            SubsystemManager.DisplaySubsystems.Clear();
        }
    }

    /// <summary>One tracked device: its pose (in the rig's space), buttons and axes, as the host sets them.</summary>
    public sealed class HostXrDevice
    {
        private readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>(StringComparer.Ordinal);
        private readonly Dictionary<string, Vector2> axes = new Dictionary<string, Vector2>(StringComparer.Ordinal);

        internal HostXrDevice(InputDeviceCharacteristics characteristics)
        {
            Characteristics = characteristics;
            Reset();
        }

        public InputDeviceCharacteristics Characteristics { get; }

        public string Name { get; internal set; }

        public bool Connected { get; internal set; }

        public Vector3 Position { get; set; }

        public Quaternion Rotation { get; set; }

        /// <summary>The last haptic impulse sent to the device (amplitude, duration); zero for none.</summary>
        public Vector2 LastHaptic { get; internal set; }

        public void Set(InputFeatureUsage<bool> usage, bool pressed) { buttons[usage.name] = pressed; }

        public void Set(InputFeatureUsage<Vector2> usage, Vector2 value) { axes[usage.name] = value; }

        internal bool Get(InputFeatureUsage<bool> usage) { return buttons.TryGetValue(usage.name, out bool v) && v; }

        internal Vector2 Get(InputFeatureUsage<Vector2> usage) { return axes.TryGetValue(usage.name, out Vector2 v) ? v : Vector2.zero; }

        internal void Reset()
        {
            buttons.Clear();
            axes.Clear();
            Position = Vector3.zero;
            Rotation = Quaternion.identity;
            LastHaptic = Vector2.zero;
        }
    }
}
