// Stand-in for UnityEngine.XR.XRSettings: the XR display state, on while an XR loader runs the host's headset.
using UnityHost;

namespace UnityEngine.XR
{
    /// <summary>Global XR state: the loaded device's name while a loader runs.</summary>
    public static class XRSettings
    {
        /// <summary>The loaded device's name; empty when none is loaded.</summary>
        public static string loadedDeviceName
        {
            get { return HostXr.LoadedDevice ?? string.Empty; }
        }
    }
}
