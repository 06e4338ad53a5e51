using System;
using System.Runtime.InteropServices;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// The callbacks handed to the native macOS capture module. Field order is the native struct
    /// layout. Text and pixels arrive as raw pointers.
    /// </summary>
    public struct MacNativeMultiCapturerCallbackInterop
    {
        public delegate void ReportEchoTestCB(IntPtr message);
        /// <summary>One capturable window: its id, thumbnail size and RGBA32 thumbnail pixels.</summary>
        public delegate void ReportSingleCaptureOptionCB(IntPtr id, int width, int height, IntPtr data);
        public delegate void ReportGetCaptureOptionsDoneCB();
        /// <summary>A finished capture: the path of the written file, or zero on failure.</summary>
        public delegate void ReportCaptureCB(IntPtr fileLocationPath);

        [MarshalAs(UnmanagedType.FunctionPtr)]
        public ReportEchoTestCB reporteEchoTestCb;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public ReportSingleCaptureOptionCB reportSingleCaptureOptionCB;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public ReportGetCaptureOptionsDoneCB reportGetCaptureOptionsDoneCB;
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public ReportCaptureCB reportCaptureCB;
    }
}
