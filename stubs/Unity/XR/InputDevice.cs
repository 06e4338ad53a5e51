// Stand-in for UnityEngine.XR.InputDevice and HapticCapabilities. No headset is attached to this machine, so the
// only device there is is the invalid default one: it has no features and no haptics.
namespace UnityEngine.XR
{
    /// <summary>An XR input device; the default value is the invalid "no device".</summary>
    public struct InputDevice
    {
        /// <summary>False: the default device is the invalid one, and without a headset there is no other.</summary>
        public bool isValid
        {
            get { return false; }
        }

        /// <summary>An invalid device has no name.</summary>
        public string name
        {
            get { return null; }
        }

        public InputDeviceCharacteristics characteristics
        {
            get { return InputDeviceCharacteristics.None; }
        }

        /// <summary>Reads a button; an invalid device has none, so this is false.</summary>
        public bool TryGetFeatureValue(InputFeatureUsage<bool> usage, out bool value)
        {
            value = false;
            return false;
        }

        public bool TryGetFeatureValue(InputFeatureUsage<Vector2> usage, out Vector2 value)
        {
            value = Vector2.zero;
            return false;
        }

        public bool TryGetHapticCapabilities(out HapticCapabilities capabilities)
        {
            capabilities = new HapticCapabilities();
            return false;
        }

        public bool SendHapticImpulse(uint channel, float amplitude, float duration = 1f)
        {
            return false;
        }
    }

    /// <summary>What haptic output a device supports.</summary>
    public struct HapticCapabilities
    {
        public uint numChannels { get; internal set; }

        public bool supportsImpulse { get; internal set; }
    }
}
