// Stand-in for UnityEngine.XR.XRSettings: the XR display state, reporting that no XR device is loaded.
namespace UnityEngine.XR
{
    /// <summary>Global XR state; no headset here, so XR is off and no device is loaded.</summary>
    public static class XRSettings
    {
        public static bool enabled
        {
            get { return false; }
        }

        public static bool isDeviceActive
        {
            get { return false; }
        }

        /// <summary>The loaded XR device's name; empty when none is loaded.</summary>
        public static string loadedDeviceName
        {
            get { return string.Empty; }
        }

        public static string[] supportedDevices
        {
            get { return new string[0]; }
        }
    }
}
