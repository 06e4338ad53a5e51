// Stand-in for UnityEngine.XR.InputDevice and HapticCapabilities: a handle on one of the host's tracked devices
// (UnityHost.HostXr); the default value is the invalid "no device". Features read the state the host sets.
using UnityHost;

namespace UnityEngine.XR
{
    /// <summary>An XR input device; the default value is the invalid "no device".</summary>
    public struct InputDevice
    {
        private readonly HostXrDevice device;

        internal InputDevice(HostXrDevice device)
        {
            this.device = device;
        }

        /// <summary>True while the device is connected (its loader runs).</summary>
        public bool isValid
        {
            get { return device != null && device.Connected; }
        }

        public string name
        {
            get { return isValid ? device.Name : null; }
        }

        public InputDeviceCharacteristics characteristics
        {
            get { return isValid ? device.Characteristics : InputDeviceCharacteristics.None; }
        }

        /// <summary>Reads a button; false for an invalid device.</summary>
        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value)
        {
            value = isValid && device.Get(usage);
            return isValid;
        }

        public bool TryGetFeatureValue(InputFeatureUsage<Vector2> usage, out Vector2 value)
        {
            value = isValid ? device.Get(usage) : Vector2.zero;
            return isValid;
        }

        public bool TryGetFeatureValue(InputFeatureUsage<Vector3> usage, out Vector3 value)
        {
            value = isValid && usage.name == CommonUsages.devicePosition.name ? device.Position : Vector3.zero;
            return isValid && usage.name == CommonUsages.devicePosition.name;
        }

        public bool TryGetFeatureValue(InputFeatureUsage<Quaternion> usage, out Quaternion value)
        {
            value = isValid && usage.name == CommonUsages.deviceRotation.name ? device.Rotation : Quaternion.identity;
            return isValid && usage.name == CommonUsages.deviceRotation.name;
        }

        /// <summary>Controllers have one impulse channel; the headset has none.</summary>
        public bool TryGetHapticCapabilities(out HapticCapabilities capabilities)
        {
            bool haptic = isValid && (device.Characteristics & InputDeviceCharacteristics.Controller) != 0;
            capabilities = new HapticCapabilities { numChannels = haptic ? 1u : 0u, supportsImpulse = haptic };
            return isValid;
        }

        public bool SendHapticImpulse(uint channel, float amplitude, float duration = 1f)
        {
            if (!TryGetHapticCapabilities(out HapticCapabilities caps) || channel >= caps.numChannels)
            {
                return false;
            }
            device.LastHaptic = new Vector2(amplitude, duration);
            return true;
        }
    }

    /// <summary>What haptic output a device supports.</summary>
    public struct HapticCapabilities
    {
        public uint numChannels { get; internal set; }

        public bool supportsImpulse { get; internal set; }
    }
}
