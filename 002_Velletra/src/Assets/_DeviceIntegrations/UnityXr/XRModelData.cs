using System;
using System.Collections.Generic;
using UnityEngine;
using XRInputDevice = UnityEngine.XR.InputDevice;

namespace Assets._DeviceIntegrations.UnityXr
{
    /// <summary>
    /// The controller render models to show for XR input devices: the first entry whose name
    /// fragment occurs in the device's name wins; devices matching none get the default model.
    /// </summary>
    [CreateAssetMenu(menuName = "Velletra/XR Model Data")]
    public class XRModelData : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            /// <summary>Part of the device name, compared without regard to case.</summary>
            public string deviceNameContains;
            public Transform model;
        }

        public List<Entry> models = new List<Entry>();
        public Transform defaultModel;

        /// <summary>The model for the device, or the default model when no entry matches.</summary>
        public Transform GetModel(XRInputDevice device)
        {
            var name = device.name ?? "";
            foreach (var e in models)
            {
                if (!string.IsNullOrEmpty(e.deviceNameContains) && name.IndexOf(e.deviceNameContains, StringComparison.OrdinalIgnoreCase) >= 0)
                    return e.model;
            }
            return defaultModel;
        }
    }
}
