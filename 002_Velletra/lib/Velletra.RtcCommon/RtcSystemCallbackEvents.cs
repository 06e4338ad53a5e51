/*
 * Implements IRtcSystemCallback by forwarding each call, with the same arguments, to the event
 * whose name is the method's name plus Event; a report with no subscribers is dropped. Handlers
 * run synchronously on the thread that made the report, in the order they were added. An exception
 * in one handler reaches the reporting system and stops the handlers after it. RtcContext creates
 * one of these, subscribes to the device responses and failures, and passes it to the system;
 * other parts reach the remaining reports through RtcContext.Events.
 */
using Velletra.Base.Graphics;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// An <see cref="IRtcSystemCallback"/> that raises each report as an event, so several parts
    /// can listen to one RTC system.
    /// </summary>
    public class RtcSystemCallbackEvents : IRtcSystemCallback
    {
        /// <summary>
        /// Each delegate has the signature of the callback method it serves, so the methods below
        /// pass their arguments straight through.
        /// </summary>
        public delegate void DebugMessageEventDelegate(string category, string message);
        public delegate void FailureEventDelegate(string failureLocation, string message);
        public delegate void RequestRtcAuthorizationEventDelegate();
        /// <summary>
        /// requestId is the id the request was made with; responses are matched to requests by this
        /// id, not by their order.
        /// </summary>
        public delegate void ResponseAudioSourceEnabledEventDelegate(bool changeSucceeded, int requestId, bool isEnabled, string errorMsg);
        public delegate void ResponseChangeAudioInputDeviceEventDelegate(bool changeSucceeded, int requestId, RtcInputSource activeDevice, string errorMsg);
        public delegate void ResponseChangeAudioOutputDeviceEventDelegate(bool changeSucceeded, int requestId, RtcOutputSink activeDevice, string errorMsg);
        public delegate void ResponseChangeVideoInputDeviceEventDelegate(bool changeSucceeded, int requestId, RtcInputSource activeDevice, string errorMsg);
        public delegate void ResponseAvailableAudioInputsEventDelegate(RtcInputSource[] sources);
        public delegate void ResponseAvailableAudioOutputsEventDelegate(RtcOutputSink[] sinks);
        public delegate void ResponseAvailableVideoInputsEventDelegate(RtcInputSource[] sources);
        public delegate void ReportRemoteUserEntryDelegate(string remoteConnectionId, RtcModeEnum mode);
        public delegate void ReportRemoteUserExitDelegate(string remoteConnectionId);
        public delegate void ReportLocalStatusEventDelegate(LocalUserReportInfo localUserReport);
        public delegate void ReportRemoteStatusEventDelegate(RemoteUserReportInfo remoteUserReport);
        public delegate void ReportVideoStreamImageEventDelegate(string connectionId, int frameIndex, IImage2D image);
        public delegate void ReportStreamStoppedExternallyEventDelegate();

        /// <summary>
        /// As C# events, these can take any number of handlers from outside, but only this class
        /// can raise them.
        /// </summary>
        public event DebugMessageEventDelegate DebugMessageEvent;
        public event FailureEventDelegate FailureEvent;
        public event RequestRtcAuthorizationEventDelegate RequestRtcAuthorizationEvent;
        public event ResponseAudioSourceEnabledEventDelegate ResponseAudioSourceEnabledEvent;
        public event ResponseChangeAudioInputDeviceEventDelegate ResponseChangeAudioInputDeviceEvent;
        public event ResponseChangeAudioOutputDeviceEventDelegate ResponseChangeAudioOutputDeviceEvent;
        public event ResponseChangeVideoInputDeviceEventDelegate ResponseChangeVideoInputDeviceEvent;
        public event ResponseAvailableAudioInputsEventDelegate ResponseAvailableAudioInputsEvent;
        public event ResponseAvailableAudioOutputsEventDelegate ResponseAvailableAudioOutputsEvent;
        public event ResponseAvailableVideoInputsEventDelegate ResponseAvailableVideoInputsEvent;
        public event ReportRemoteUserEntryDelegate ReportRemoteUserEntryEvent;
        public event ReportRemoteUserExitDelegate ReportRemoteUserExitEvent;
        public event ReportLocalStatusEventDelegate ReportLocalStatusEvent;
        public event ReportRemoteStatusEventDelegate ReportRemoteStatusEvent;
        public event ReportVideoStreamImageEventDelegate ReportVideoStreamImageEvent;
        public event ReportStreamStoppedExternallyEventDelegate ReportStreamStoppedExternallyEvent;

        /// <summary>
        /// The ?. operator reads the delegate once, so a handler removed on another thread during
        /// the call cannot cause a null reference here.
        /// </summary>
        public void DebugMessage(string category, string message) => DebugMessageEvent?.Invoke(category, message);
        public void Failure(string failureLocation, string message) => FailureEvent?.Invoke(failureLocation, message);
        public void RequestRtcAuthorization() => RequestRtcAuthorizationEvent?.Invoke();
        public void ResponseAudioSourceEnabled(bool changeSucceeded, int requestId, bool isEnabled, string errorMsg) => ResponseAudioSourceEnabledEvent?.Invoke(changeSucceeded, requestId, isEnabled, errorMsg);
        /// <summary>
        /// RtcContext listens here and completes the pending change that has the same requestId.
        /// </summary>
        public void ResponseChangeAudioInputDevice(bool changeSucceeded, int requestId, RtcInputSource activeDevice, string errorMsg) => ResponseChangeAudioInputDeviceEvent?.Invoke(changeSucceeded, requestId, activeDevice, errorMsg);
        public void ResponseChangeAudioOutputDevice(bool changeSucceeded, int requestId, RtcOutputSink activeDevice, string errorMsg) => ResponseChangeAudioOutputDeviceEvent?.Invoke(changeSucceeded, requestId, activeDevice, errorMsg);
        public void ResponseChangeVideoInputDevice(bool changeSucceeded, int requestId, RtcInputSource activeDevice, string errorMsg) => ResponseChangeVideoInputDeviceEvent?.Invoke(changeSucceeded, requestId, activeDevice, errorMsg);
        /// <summary>
        /// The array is passed on as received; RtcContext replaces null with an empty array, but
        /// other listeners get null if the system sends it.
        /// </summary>
        public void ResponseAvailableAudioInputs(RtcInputSource[] sources) => ResponseAvailableAudioInputsEvent?.Invoke(sources);
        public void ResponseAvailableAudioOutputs(RtcOutputSink[] sinks) => ResponseAvailableAudioOutputsEvent?.Invoke(sinks);
        public void ResponseAvailableVideoInputs(RtcInputSource[] sources) => ResponseAvailableVideoInputsEvent?.Invoke(sources);
        public void ReportRemoteUserEntry(string remoteConnectionId, RtcModeEnum mode) => ReportRemoteUserEntryEvent?.Invoke(remoteConnectionId, mode);
        public void ReportRemoteUserExit(string remoteConnectionId) => ReportRemoteUserExitEvent?.Invoke(remoteConnectionId);
        /// <summary>
        /// RtcContext calls RequestPollStatus every StatusPollSeconds; this class only passes on
        /// whatever status reports arrive.
        /// </summary>
        public void ReportLocalStatus(LocalUserReportInfo localUserReport) => ReportLocalStatusEvent?.Invoke(localUserReport);
        public void ReportRemoteStatus(RemoteUserReportInfo remoteUserReport) => ReportRemoteStatusEvent?.Invoke(remoteUserReport);
        /// <summary>
        /// When it comes from RtcSystemViaProxy, the image is a new Image2D built from the frame's
        /// size and pixel bytes for each report.
        /// </summary>
        public void ReportVideoStreamImage(string connectionId, int frameIndex, IImage2D image) => ReportVideoStreamImageEvent?.Invoke(connectionId, frameIndex, image);
        public void ReportStreamStoppedExternally() => ReportStreamStoppedExternallyEvent?.Invoke();
    }
}
