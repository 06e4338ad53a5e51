// Stand-in for an XR provider plug-in's loader (Oculus, OpenVR, Windows MR ...): starts the host's headset
// (UnityHost.HostXr) under this provider's device names and display subsystem. Without an attached headset it
// fails to initialize, as a real loader does with no device.
using UnityHost;

namespace UnityEngine.XR.Management
{
    /// <summary>One XR provider's loader; the loader asset's fields name its display and devices.</summary>
    public class XRHeadsetLoader : XRLoader
    {
        /// <summary>The id of the provider's display subsystem (e.g. "Windows Mixed Reality Display").</summary>
        public string displaySubsystemId;

        /// <summary>The name XRSettings.loadedDeviceName reports.</summary>
        public string deviceName;

        public string headsetName;

        /// <summary>The controllers' product name; " - Left"/" - Right" is added per hand.</summary>
        public string controllerName;

        private XRDisplaySubsystem display;

        public override bool Initialize()
        {
            if (!HostXr.HeadsetAttached)
            {
                Debug.LogWarning(name + ": no headset attached");
                return false;
            }
            display = new XRDisplaySubsystem(displaySubsystemId);
            SubsystemManager.DisplaySubsystems.Add(display);
            return true;
        }

        public override bool Start()
        {
            if (display == null)
            {
                return false;
            }
            display.running = true;
            HostXr.Connect(deviceName, headsetName, controllerName);
            return true;
        }

        public override bool Stop()
        {
            if (display == null)
            {
                return false;
            }
            display.running = false;
            HostXr.Disconnect();
            return true;
        }

        public override bool Deinitialize()
        {
            SubsystemManager.DisplaySubsystems.Remove(display);
            display = null;
            return true;
        }
    }
}
