using Velletra.Base.Graphics;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// A voice and video engine. Calls return at once; results come back through the
    /// <see cref="IRtcSystemCallback"/> given to <see cref="Initialize"/>, and responses carry the
    /// request id passed with the call.
    /// </summary>
    public interface IRtcSystem
    {
        /// <summary>A fresh id to pass with a request.</summary>
        int NextUniqueRequestId();

        /// <summary>Starts the engine with the given devices (null for the default one).</summary>
        void Initialize(IRtcSystemCallback callback, RtcModeEnum sendMode, RtcModeEnum recvMode, RtcInputSource initialAudioInput, RtcOutputSink initialAudioOutput, RtcInputSource initialVideoInput, string fmLicenseKey);
        void Shutdown();

        /// <summary>Joins the room's media channel as the local user.</summary>
        void LocalUserEnter(string localConnectionId, string localUserId, string clientId, RtcAccessInfo accessInfo, RtcModeEnum sendPermitted, RtcModeEnum recvPermitted);
        void LocalUserExit();

        void SetSelfMuting(bool muteSelf);

        void ChangeAudioInput(RtcInputSource input, int requestId);
        void ChangeAudioOutput(RtcOutputSink output, int requestId);
        void ChangeVideoInput(RtcInputSource input, int requestId);
        void RequestAudioInputs();
        void RequestAudioOutputs();
        void RequestVideoInputs();

        /// <summary>Asks for the local and remote status reports.</summary>
        void RequestPollStatus();

        void NotifyVideoStreamImageProcessed(string connectionId, int frame);

        /// <summary>Sends an app-made image as the next frame of the local video.</summary>
        void ProvideImageToImageVideoSource(IImage2D image);
    }
}
