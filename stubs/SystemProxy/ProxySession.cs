// Stand-in for the system proxy program (the product's local device and OS host, not in the
// repo): what it does for one connected app.
using System;
using Velletra.Base.Net;
using Velletra.RtcCommon;
using Velletra.SystemProxy;

namespace Velletra.SystemProxyStandIn
{
    /// <summary>
    /// Serves one app. The host has no audio or video devices and no windows to capture: device
    /// lists are empty, only the default device (null) can be chosen, nothing is heard, so the
    /// level sent is 0. With no one else in the channel, output gains, receive qualities and local
    /// video frames have nowhere to go and are dropped. The state that decides the level sent
    /// (mute, input gain, source enabled, the channel) is kept and reported back.
    /// </summary>
    public class ProxySession
    {
        readonly NetGlobSocketTCP socket;
        bool initialized;
        bool muted;
        bool sourceEnabled = true;
        float inputGain = 1;
        CRtcLocalUserEnter channel;

        public ProxySession(NetGlobSocketTCP socket, FilePicker picker)
        {
            this.socket = socket;

            On<CRequestFileBrowser>(m => socket.Send(picker.Pick(m)));
            On<CCapturerRequestOptions>(m => socket.Send(new SCapturerOptionsResponseSuccess { UniqueRequestIdentifier = m.UniqueRequestIdentifier }));
            On<CCapturerRequestCapture>(m => socket.Send(new SCapturerCaptureResponseFailure
            {
                UniqueRequestIdentifier = m.UniqueRequestIdentifier,
                ErrorMessage = $"There is no screen or window '{m.Id}' to capture on this host.",
            }));

            On<CRtcInitialize>(m =>
            {
                initialized = true;
                Debug($"Started (send {m.SendMode}, receive {m.RecvMode}).");
                if (m.InitialAudioInput?.Id != null || m.InitialAudioOutput?.Id != null || m.InitialVideoInput?.Id != null)
                    Debug("The chosen devices are not present; using the defaults.");
            });
            On<CRtcShutdown>(m =>
            {
                initialized = false;
                channel = null;
            });
            On<CRtcLocalUserEnter>(m =>
            {
                if (!RequireStarted(nameof(CRtcLocalUserEnter)))
                    return;
                channel = m;
                Debug($"Entered the channel as {m.LocalConnectionId}; no one else is connected through this host.");
            });
            On<CRtcUpdatePermittedModes>(m =>
            {
                if (channel != null)
                {
                    channel.SendPermitted = m.SendPermitted;
                    channel.RecvPermitted = m.RecvPermitted;
                }
            });
            On<CRtcLocalUserExit>(m => channel = null);
            On<CRtcSetSelfMuting>(m => muted = m.Muted);
            On<CRtcSetInputGain>(m => inputGain = Math.Max(0, m.Gain));
            On<CRtcChangeAudioSourceEnabled>(m =>
            {
                sourceEnabled = m.SetEnabled;
                socket.Send(new SRtcResponseAudioSourceEnabled { ChangeSucceeded = true, RequestId = m.RequestId, IsEnabled = sourceEnabled });
            });
            On<CRtcChangeAudioInput>(m => socket.Send(new SRtcResponseChangeAudioInputDevice
            {
                ChangeSucceeded = m.Input?.Id == null,
                RequestId = m.RequestId,
                ErrorMsg = NoDevice(m.Input?.Id, m.Input?.Name),
            }));
            On<CRtcChangeAudioOutput>(m => socket.Send(new SRtcResponseChangeAudioOutputDevice
            {
                ChangeSucceeded = m.Output?.Id == null,
                RequestId = m.RequestId,
                ErrorMsg = NoDevice(m.Output?.Id, m.Output?.Name),
            }));
            On<CRtcChangeVideoInput>(m => socket.Send(new SRtcResponseChangeVideoInputDevice
            {
                ChangeSucceeded = m.Input?.Id == null,
                RequestId = m.RequestId,
                ErrorMsg = NoDevice(m.Input?.Id, m.Input?.Name),
            }));
            On<CRtcRequestAudioInputs>(m => socket.Send(new SRtcResponseAvailableAudioInputs { Sources = new RtcInputSource[0] }));
            On<CRtcRequestAudioOutputs>(m => socket.Send(new SRtcResponseAvailableAudioOutputs { Sinks = new RtcOutputSink[0] }));
            On<CRtcRequestVideoInputs>(m => socket.Send(new SRtcResponseAvailableVideoInputs { Sources = new RtcInputSource[0] }));
            On<CRtcRequestPollStatus>(m =>
            {
                if (initialized)
                    socket.Send(new SRtcReportLocalStatus { LocalUserReport = new LocalUserReportInfo { Volume = SentLevel(0) } });
            });
        }

        /// <summary>The level of the audio sent: the captured level (none here) after mute, source and gain.</summary>
        float SentLevel(float capturedLevel) => muted || !sourceEnabled || channel == null ? 0 : Math.Min(1, capturedLevel * inputGain);

        void On<T>(Action<T> handle) => socket.GetReceiveEvent<T>().Event += (m, a, p) => handle(m);

        bool RequireStarted(string what)
        {
            if (!initialized)
                socket.Send(new SRtcFailure { Location = what, Message = "The RTC system is not started." });
            return initialized;
        }

        void Debug(string message) => socket.Send(new SRtcDebugMessage { Category = "rtc", Message = message });

        static string NoDevice(string id, string name) => id == null ? null : $"There is no device '{name ?? id}' on this host.";
    }
}
