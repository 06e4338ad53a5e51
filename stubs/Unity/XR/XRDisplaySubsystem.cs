// Stand-in for UnityEngine.XR.XRDisplaySubsystem and UnityEngine.SubsystemManager: subsystems are created by XR
// loaders (XRHeadsetLoader adds one while it runs); while none runs, GetInstances finds none.
using System;
using System.Collections.Generic;

namespace UnityEngine.XR
{
    /// <summary>The XR display provider of a loaded XR plug-in.</summary>
    public class XRDisplaySubsystem
    {
        internal XRDisplaySubsystem(string id)
        {
            SubsystemDescriptor = new XRDisplaySubsystemDescriptor(id);
        }

        public XRDisplaySubsystemDescriptor SubsystemDescriptor { get; }

        public bool running { get; internal set; }
    }

    /// <summary>Describes a display subsystem; id names its provider.</summary>
    public class XRDisplaySubsystemDescriptor
    {
        internal XRDisplaySubsystemDescriptor(string id)
        {
            this.id = id;
        }

        public string id { get; }
    }
}

namespace UnityEngine
{
    /// <summary>Finds running subsystem instances.</summary>
    public static class SubsystemManager
    {
        /// <summary>The running XR display subsystems, one per loaded XR plug-in.</summary>
        internal static readonly List<XR.XRDisplaySubsystem> DisplaySubsystems = new List<XR.XRDisplaySubsystem>();

        public static void GetInstances<T>(List<T> subsystems)
        {
            if (subsystems == null)
            {
                throw new ArgumentNullException(nameof(subsystems));
            }
            subsystems.Clear();
            foreach (XR.XRDisplaySubsystem subsystem in DisplaySubsystems)
            {
                if (subsystem is T match)
                {
                    subsystems.Add(match);
                }
            }
        }
    }
}
