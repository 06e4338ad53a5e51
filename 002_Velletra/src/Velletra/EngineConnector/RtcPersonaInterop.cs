/*
 * Defines a struct of managed callback delegates that the marshaller passes to native code as
 * function pointers, letting the native real-time communication layer call back into managed code
 * for debug and failure messages, authorization requests, device-change and device-list responses,
 * remote user entry and exit, status reports and video frames. The delegates stored in the fields
 * must stay referenced for as long as native code may call them, or the garbage collector can
 * reclaim them. Two unit enums are declared alongside.
 */
using System.Runtime.InteropServices;
using System;

namespace Velletra.EngineConnector {
	public struct RtcSystemNativeCallbackInterop
	{
		/// <summary>
		/// IntPtr parameters arrive as raw native pointers and have to be converted inside the
		/// callback, for example with Marshal.
		/// </summary>
		public delegate void DebugMessageCB(IntPtr category, IntPtr message);
		public delegate void FailureCB(IntPtr failureLocation, IntPtr message);
		public delegate void RequestRtcAuthorizationCB();
		public delegate void ResponseAudioSourceEnabledCB(bool changeSucceeded, int requestId, bool isEnabled, IntPtr errorMsg);
		public delegate void ResponseChangeAudioInputDeviceCB(bool changeSucceeded, int requestId, RtcInputSourceNative activeDevice, IntPtr errorMsg);
		public delegate void ResponseChangeAudioOutputDeviceCB(bool changeSucceeded, int requestId, RtcOutputSinkNative activeDevice, IntPtr errorMsg);
		public delegate void ResponseChangeVideoInputDeviceCB(bool changeSucceeded, int requestId, RtcInputSourceNative activeDevice, IntPtr errorMsg);
		/// <summary>
		/// SizeParamIndex = 1 tells the marshaller to take the array length from the count
		/// argument, so a call with count 3 yields a three-element array.
		/// </summary>
		public delegate void ResponseAvailableAudioInputsCB([In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] RtcInputSourceNative[] sources, int count);
		public delegate void ResponseAvailableAudioOutputsCB([In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] RtcOutputSinkNative[] sinks, int count);
		public delegate void ResponseAvailableVideoInputsCB([In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] RtcInputSourceNative[] sources, int count);
		public delegate void ReportRemoteUserEntryCB(IntPtr remoteConnectionId, int rtcMode);
		public delegate void ReportRemoteUserExitCB(IntPtr remoteConnectionId);
		public delegate void ReportLocalStatusCB(LocalUserReportInfoNative localUserReportNative);
		public delegate void ReportRemoteStatusCB(RemoteUserReportInfoNative remoteUserReportNative);
		public delegate void ReportVideoStreamImageCB(IntPtr ofConnectionId, int frameIndex, int width, int height, IntPtr data);

		/// <summary>
		/// FunctionPtr marshals each delegate field as a native function pointer; a struct's
		/// default sequential layout keeps the fields in declaration order, so reordering them
		/// changes the layout native code sees.
		/// </summary>
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public DebugMessageCB debugMessageCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public FailureCB failureCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public RequestRtcAuthorizationCB requestRtcAuthorizationCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ResponseAudioSourceEnabledCB responseAudioSourceEnabledCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ResponseChangeAudioInputDeviceCB responseChangeAudioInputDeviceCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ResponseChangeAudioOutputDeviceCB responseChangeAudioOutputDeviceCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ResponseChangeVideoInputDeviceCB responseChangeVideoInputDeviceCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ResponseAvailableAudioInputsCB responseAvailableAudioInputsCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ResponseAvailableAudioOutputsCB responseAvailableAudioOutputsCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ResponseAvailableVideoInputsCB responseAvailableVideoInputsCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ReportRemoteUserEntryCB reportRemoteUserEntryCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ReportRemoteUserExitCB reportRemoteUserExitCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ReportLocalStatusCB reportLocalStatusCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ReportRemoteStatusCB reportRemoteStatusCb;
		[MarshalAs(UnmanagedType.FunctionPtr)]
		public ReportVideoStreamImageCB reportVideoStreamImageCb;
	}

	/// <summary>
	/// Ordinals follow declaration order, Miles = 0 through Millimeters = 6, so inserting or
	/// reordering members changes any stored integer values.
	/// </summary>
	public enum ScaleUnits
	{
		Miles,
		Kilometers,
		Meters,
		Feet,
		Inches,
		Centimeters ,
		Millimeters
	}

	/// <summary>
	/// Imperial = 0, Metric = 1, feet = 2 by declaration order.
	/// </summary>
	public enum UnitSpaces
	{
		Imperial,
		Metric,
		feet
	}
}
