using Velletra.Base.Graphics;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// What an <see cref="IRtcSystem"/> reports back. Calls may come on any thread. Responses carry
    /// the request id of the call that asked for them.
    /// </summary>
    public interface IRtcSystemCallback
    {
        void DebugMessage(string category, string message);
        void Failure(string failureLocation, string message);

        /// <summary>The system needs fresh access information (see <see cref="IRtcSystem.LocalUserEnter"/>).</summary>
        void RequestRtcAuthorization();

        void ResponseAudioSourceEnabled(bool changeSucceeded, int requestId, bool isEnabled, string errorMsg);
        void ResponseChangeAudioInputDevice(bool changeSucceeded, int requestId, RtcInputSource activeDevice, string errorMsg);
        void ResponseChangeAudioOutputDevice(bool changeSucceeded, int requestId, RtcOutputSink activeDevice, string errorMsg);
        void ResponseChangeVideoInputDevice(bool changeSucceeded, int requestId, RtcInputSource activeDevice, string errorMsg);
        void ResponseAvailableAudioInputs(RtcInputSource[] sources);
        void ResponseAvailableAudioOutputs(RtcOutputSink[] sinks);
        void ResponseAvailableVideoInputs(RtcInputSource[] sources);

        void ReportRemoteUserEntry(string remoteConnectionId, RtcModeEnum mode);
        void ReportRemoteUserExit(string remoteConnectionId);
        void ReportLocalStatus(LocalUserReportInfo localUserReport);
        void ReportRemoteStatus(RemoteUserReportInfo remoteUserReport);

        /// <summary>
        /// A video frame of a remote user; the receiver calls
        /// <see cref="IRtcSystem.NotifyVideoStreamImageProcessed"/> when done with it.
        /// </summary>
        void ReportVideoStreamImage(string connectionId, int frameIndex, IImage2D image);

        /// <summary>The local video stream was stopped from outside the app (the device went away).</summary>
        void ReportStreamStoppedExternally();
    }
}
