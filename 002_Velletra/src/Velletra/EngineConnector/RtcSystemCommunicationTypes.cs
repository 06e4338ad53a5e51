/*
 * Plain data classes that mirror the JSON callback payloads exchanged with RtcSystem. The
 * container class has one field per callback kind, and each payload class holds that message's
 * fields. Field names and types form the wire shape, so renaming or retyping a field changes which
 * JSON is read.
 */
using Velletra.RtcCommon;

namespace Velletra.EngineConnector
{
    // The structures in this file should match the definitions of
    // structures required for communication with RtcSystem
    public class RtcSystemJSONCallbackStruct
    {
        public EchoJsonCBStruct Echo;
        public DebugMessageJsonCBStruct DebugMessage;
        public FailureJsonCBStruct Failure;
        public RequestRtcAuthorizationJsonCBStruct RequestRtcAuthorization;
        public ResponseAudioSourceEnabledJsonCBStruct ResponseAudioSourceEnabled;
        public ResponseChangeAudioInputDeviceJsonCBStruct ResponseChangeAudioInputDevice;
        public ResponseChangeAudioOutputDeviceJsonCBStruct ResponseChangeAudioOutputDevice;
        public ResponseChangeVideoInputDeviceJsonCBStruct ResponseChangeVideoInputDevice;
        public ResponseAvailableAudioInputsJsonCBStruct ResponseAvailableAudioInputs;
        public ResponseAvailableAudioOutputsJsonCBStruct ResponseAvailableAudioOutputs;
        public ResponseAvailableVideoInputsJsonCBStruct ResponseAvailableVideoInputs;
        public ReportRemoteUserEntryJsonCBStruct ReportRemoteUserEntry;
        public ReportRemoteUserExitJsonCBStruct ReportRemoteUserExit;
        public ReportLocalStatusJsonCBStruct ReportLocalStatus;
        public ReportRemoteStatusJsonCBStruct ReportRemoteStatus;
        public ReportVideoStreamImageJsonCBStruct ReportVideoStreamImage;
        public ReportStreamsStoppedExternallyJsonCBStruct ReportStreamsStoppedExternally;
    }

    #region JSON callback

    public class EchoJsonCBStruct
    {
        public string Msg;
    }

    public class DebugMessageJsonCBStruct
    {
        public string Category;
        public string Msg;
    }

    public class FailureJsonCBStruct
    {
        public string Location;
        public string Message;
    }

    /// <summary>
    /// It has no fields, so the only thing it can convey is whether its container field is set.
    /// </summary>
    public class RequestRtcAuthorizationJsonCBStruct
    {
    }

    /// <summary>
    /// The two response shapes shown share ChangeSucceeded, RequestId and ErrorMsg. Each adds its
    /// own result: the enabled flag here, the active input device below.
    /// </summary>
    public class ResponseAudioSourceEnabledJsonCBStruct
    {
        public bool ChangeSucceeded;
        public int RequestId;
        public bool IsEnabled;
        public string ErrorMsg;
    }

    public class ResponseChangeAudioInputDeviceJsonCBStruct
    {
        public bool ChangeSucceeded;
        public int RequestId;
        public RtcInputSource ActiveDevice;
        public string ErrorMsg;
    }
    #endregion
}
