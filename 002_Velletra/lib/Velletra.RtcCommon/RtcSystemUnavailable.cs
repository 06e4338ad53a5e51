using Velletra.Base.Graphics;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// The RTC system used when no voice and video engine can be reached. It answers every request
    /// as an engine without devices would: empty device lists, refused device changes and a silent
    /// local status. Joining, muting and gains have nothing to act on.
    /// </summary>
    public class RtcSystemUnavailable : IRtcSystem
    {
        const string Reason = "No RTC system is available.";

        IRtcSystemCallback cb;
        int uniqueRequestId = 1;

        public int NextUniqueRequestId() => System.Threading.Interlocked.Increment(ref uniqueRequestId) - 1;

        public void Initialize(IRtcSystemCallback callback, RtcModeEnum sendMode, RtcModeEnum recvMode, RtcInputSource initialAudioInput, RtcOutputSink initialAudioOutput, RtcInputSource initialVideoInput, string fmLicenseKey)
        {
            cb = callback;
            cb?.DebugMessage("rtc", Reason);
        }

        public void Shutdown() => cb = null;

        // Nothing to join or configure without an engine.
        public void LocalUserEnter(string localConnectionId, string localUserId, string clientId, RtcAccessInfo accessInfo, RtcModeEnum sendPermitted, RtcModeEnum recvPermitted) { }
        public void LocalUserExit() { }
        public void SetSelfMuting(bool muteSelf) { }
        public void NotifyVideoStreamImageProcessed(string connectionId, int frame) { }
        public void ProvideImageToImageVideoSource(IImage2D image) { }
        public void ChangeAudioInput(RtcInputSource input, int requestId) => cb?.ResponseChangeAudioInputDevice(false, requestId, null, Reason);
        public void ChangeAudioOutput(RtcOutputSink output, int requestId) => cb?.ResponseChangeAudioOutputDevice(false, requestId, null, Reason);
        public void ChangeVideoInput(RtcInputSource input, int requestId) => cb?.ResponseChangeVideoInputDevice(false, requestId, null, Reason);
        public void RequestAudioInputs() => cb?.ResponseAvailableAudioInputs(new RtcInputSource[0]);
        public void RequestAudioOutputs() => cb?.ResponseAvailableAudioOutputs(new RtcOutputSink[0]);
        public void RequestVideoInputs() => cb?.ResponseAvailableVideoInputs(new RtcInputSource[0]);
        public void RequestPollStatus() => cb?.ReportLocalStatus(new LocalUserReportInfo());
    }
}
