// Stand-in for UnityEngine.SystemInfo: facts about this machine; there is no graphics device (the Null device).
using System;
using System.Runtime.InteropServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>Hardware and OS information.</summary>
    public static class SystemInfo
    {
        /// <summary>Readbacks are copies of texture data here, so they are always available.</summary>
        public static bool supportsAsyncGPUReadback
        {
            get { return true; }
        }

        /// <summary>Texture rows run bottom-up here, as on OpenGL.</summary>
        public static bool graphicsUVStartsAtTop
        {
            get { return false; }
        }

        public static string deviceModel
        {
            get { return RuntimeInformation.OSArchitecture + " " + Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static string processorType
        {
            get { return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; }
        }

        /// <summary>Memory in megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        /// <summary>Graphics memory in megabytes: none without a graphics device.</summary>
        public static int graphicsMemorySize
        {
            get { return 0; }
        }

        public static GraphicsDeviceType graphicsDeviceType
        {
            get { return GraphicsDeviceType.Null; }
        }
    }
}
