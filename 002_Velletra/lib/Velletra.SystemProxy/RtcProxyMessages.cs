/*
 * Plain data classes with public fields that RtcSystemViaProxy sends to the system proxy and
 * receives back over its socket; the receiver tells them apart by type. A message without fields,
 * such as CRtcShutdown, carries its meaning through its type alone. The fields mirror the
 * arguments of the matching IRtcSystem call or IRtcSystemCallback report, except that
 * CRtcInitialize has no licence key.
 */
using Velletra.RtcCommon;

// The messages of RtcSystemViaProxy: one C-message for each IRtcSystem call the system proxy
// carries out, one S-message for each IRtcSystemCallback report it sends back.
namespace Velletra.SystemProxy
{
    /// <summary>
    /// RtcSystemViaProxy keeps the last one it sent and sends it again after a reconnect.
    /// </summary>
    public class CRtcInitialize
    {
        public RtcModeEnum SendMode;
        public RtcModeEnum RecvMode;
        public RtcInputSource InitialAudioInput;
        public RtcOutputSink InitialAudioOutput;
        public RtcInputSource InitialVideoInput;
    }

    public class CRtcShutdown { }

    /// <summary>
    /// Also kept and resent after a reconnect, until LocalUserExit or Shutdown clears it.
    /// </summary>
    public class CRtcLocalUserEnter
    {
        public string LocalConnectionId;
        public string LocalUserId;
        public string ClientId;
        public RtcAccessInfo AccessInfo;
        public RtcModeEnum SendPermitted;
        public RtcModeEnum RecvPermitted;
    }

    public class CRtcLocalUserExit { }

    public class CRtcSetSelfMuting
    {
        public bool Muted;
    }

    public class CRtcChangeAudioInput
    {
        public RtcInputSource Input;
        public int RequestId;
    }

    public class CRtcChangeAudioOutput
    {
        public RtcOutputSink Output;
        public int RequestId;
    }

    public class CRtcChangeVideoInput
    {
        public RtcInputSource Input;
        public int RequestId;
    }

    public class CRtcRequestAudioInputs { }

    public class CRtcRequestAudioOutputs { }

    public class CRtcRequestVideoInputs { }

    public class CRtcRequestPollStatus { }

    public class CRtcNotifyVideoStreamImageProcessed
    {
        public string ConnectionId;
        public int Frame;
    }

    /// <summary>A frame for the local video: RGBA pixels, 4 bytes each, row by row.</summary>
    public class CRtcProvideImage
    {
        /// <summary>
        /// Data holds Width × Height × 4 bytes: a 2 × 3 frame is 24 bytes.
        /// </summary>
        public int Width;
        public int Height;
        public byte[] Data;
    }

    public class SRtcDebugMessage
    {
        public string Category;
        public string Message;
    }

    public class SRtcFailure
    {
        public string Location;
        public string Message;
    }

    public class SRtcRequestAuthorization { }

    public class SRtcResponseChangeAudioInputDevice
    {
        public bool ChangeSucceeded;
        /// <summary>
        /// RtcContext completes the change whose id equals this one; an id it does not hold is only
        /// logged.
        /// </summary>
        public int RequestId;
        public RtcInputSource ActiveDevice;
        public string ErrorMsg;
    }

    public class SRtcResponseChangeAudioOutputDevice
    {
        public bool ChangeSucceeded;
        public int RequestId;
        public RtcOutputSink ActiveDevice;
        public string ErrorMsg;
    }

    public class SRtcResponseChangeVideoInputDevice
    {
        public bool ChangeSucceeded;
        public int RequestId;
        public RtcInputSource ActiveDevice;
        public string ErrorMsg;
    }

    public class SRtcResponseAvailableAudioInputs
    {
        /// <summary>
        /// May arrive null; RtcSystemViaProxy passes an empty array on instead.
        /// </summary>
        public RtcInputSource[] Sources;
    }

    public class SRtcResponseAvailableAudioOutputs
    {
        public RtcOutputSink[] Sinks;
    }

    public class SRtcResponseAvailableVideoInputs
    {
        public RtcInputSource[] Sources;
    }

    public class SRtcReportRemoteUserEntry
    {
        public string RemoteConnectionId;
        public RtcModeEnum Mode;
    }

    public class SRtcReportRemoteUserExit
    {
        public string RemoteConnectionId;
    }

    public class SRtcReportLocalStatus
    {
        public LocalUserReportInfo LocalUserReport;
    }

    public class SRtcReportRemoteStatus
    {
        public RemoteUserReportInfo RemoteUserReport;
    }

    /// <summary>A remote user's video frame: RGBA pixels, 4 bytes each, row by row.</summary>
    public class SRtcReportVideoStreamImage
    {
        public string ConnectionId;
        public int FrameIndex;
        public int Width;
        public int Height;
        /// <summary>
        /// A 640 × 480 frame takes 1,228,800 bytes; a null Data becomes an empty array on receipt.
        /// </summary>
        public byte[] Data;
    }

    public class SRtcReportStreamStoppedExternally { }
}
