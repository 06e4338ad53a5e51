// Stand-in for the system proxy program (the product's local device and OS host, not in the
// repo): what it does for one connected app.
using System;
using System.IO;
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using Velletra.Base.Net;
using Velletra.RtcCommon;
using Velletra.SystemProxy;

namespace Velletra.SystemProxyStandIn
{
    /// <summary>
    /// Serves one app with the host's devices (<see cref="HostDevices"/>). The chosen devices, mute
    /// and the channel are kept and reported back. The microphone hears silence, so
    /// the level reported is 0. While the channel is entered and a video source is chosen, each
    /// status poll also hands a frame of it, as the local user's video, to the app and to every other
    /// app in the channel: generated for the camera and the window, the app's last image for the
    /// application source. The apps served by one host share one channel (each shows the users of its
    /// own room it finds by their connection ids); no sound travels.
    /// </summary>
    public class ProxySession
    {
        readonly NetGlobSocketTCP socket;
        readonly Func<ProxySession[]> channelPeers;
        bool initialized;
        bool muted;
        CRtcLocalUserEnter channel;
        RtcInputSource audioInput;
        RtcOutputSink audioOutput;
        RtcInputSource videoInput;
        CRtcProvideImage appImage;
        int frame;

        /// <summary>The devices chosen now; null for the default microphone and speaker, or no video.</summary>
        public RtcInputSource AudioInput => audioInput;
        public RtcOutputSink AudioOutput => audioOutput;
        public RtcInputSource VideoInput => videoInput;
        public bool Muted => muted;
        /// <summary>How often the app has started the RTC system.</summary>
        public int Starts { get; private set; }

        /// <param name="channelPeers">The apps the host serves now, this one among them.</param>
        public ProxySession(NetGlobSocketTCP socket, FilePicker picker, Func<ProxySession[]> channelPeers)
        {
            this.socket = socket;
            this.channelPeers = channelPeers;
            // An app that disconnects leaves the channel.
            socket.DisconnectedEvent += s => channel = null;

            On<CRequestFileBrowser>(m => socket.Send(picker.Pick(m)));
            On<CCapturerRequestOptions>(m => socket.Send(new SCapturerOptionsResponseSuccess
            {
                UniqueRequestIdentifier = m.UniqueRequestIdentifier,
                CaptureOptions = { new SCaptureOption
                {
                    Id = HostDevices.WindowCaptureId,
                    Availability = Equals(videoInput, HostDevices.Window) ? ECaptureAvailability.Capturing : ECaptureAvailability.Ready,
                    Thumbnail = new Image2D(new Int2(32, 18), HostDevices.WindowFrame(32, 18)),
                } },
            }));
            On<CCapturerRequestCapture>(m =>
            {
                if (m.Id != HostDevices.WindowCaptureId)
                {
                    socket.Send(new SCapturerCaptureResponseFailure { UniqueRequestIdentifier = m.UniqueRequestIdentifier, ErrorMessage = $"There is no screen or window '{m.Id}' to capture on this host." });
                    return;
                }
                var file = Path.Combine(Path.GetTempPath(), $"capture-{Guid.NewGuid():N}.png");
                PngFile.Write(file, 320, 180, HostDevices.WindowFrame(320, 180));
                socket.Send(new SCapturerCaptureResponseSuccess { UniqueRequestIdentifier = m.UniqueRequestIdentifier, WrittenFilename = file });
            });

            On<CRtcInitialize>(m =>
            {
                initialized = true;
                Starts++;
                Debug($"Started (send {m.SendMode}, receive {m.RecvMode}).");
                audioInput = Known(HostDevices.AudioInputs, m.InitialAudioInput, d => d.Id);
                audioOutput = Known(HostDevices.AudioOutputs, m.InitialAudioOutput, d => d.Id);
                videoInput = Known(HostDevices.VideoInputs, m.InitialVideoInput, d => d.Id);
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
                Debug($"Entered the channel as {m.LocalConnectionId}.");
            });
            On<CRtcLocalUserExit>(m => channel = null);
            On<CRtcSetSelfMuting>(m => muted = m.Muted);
            On<CRtcChangeAudioInput>(m =>
            {
                var found = m.Input?.Id == null || HostDevices.Find(HostDevices.AudioInputs, m.Input.Id, d => d.Id) != null;
                if (found)
                    audioInput = m.Input?.Id == null ? null : HostDevices.Find(HostDevices.AudioInputs, m.Input.Id, d => d.Id);
                socket.Send(new SRtcResponseChangeAudioInputDevice { ChangeSucceeded = found, RequestId = m.RequestId, ActiveDevice = audioInput, ErrorMsg = found ? null : NoDevice(m.Input.Id, m.Input.Name) });
            });
            On<CRtcChangeAudioOutput>(m =>
            {
                var found = m.Output?.Id == null || HostDevices.Find(HostDevices.AudioOutputs, m.Output.Id, d => d.Id) != null;
                if (found)
                    audioOutput = m.Output?.Id == null ? null : HostDevices.Find(HostDevices.AudioOutputs, m.Output.Id, d => d.Id);
                socket.Send(new SRtcResponseChangeAudioOutputDevice { ChangeSucceeded = found, RequestId = m.RequestId, ActiveDevice = audioOutput, ErrorMsg = found ? null : NoDevice(m.Output.Id, m.Output.Name) });
            });
            // No video source (null) stops the local video.
            On<CRtcChangeVideoInput>(m =>
            {
                var found = m.Input?.Id == null || HostDevices.Find(HostDevices.VideoInputs, m.Input.Id, d => d.Id) != null;
                if (found)
                    videoInput = m.Input?.Id == null ? null : HostDevices.Find(HostDevices.VideoInputs, m.Input.Id, d => d.Id);
                socket.Send(new SRtcResponseChangeVideoInputDevice { ChangeSucceeded = found, RequestId = m.RequestId, ActiveDevice = videoInput, ErrorMsg = found ? null : NoDevice(m.Input.Id, m.Input.Name) });
            });
            On<CRtcProvideImage>(m => appImage = m);
            On<CRtcRequestAudioInputs>(m => socket.Send(new SRtcResponseAvailableAudioInputs { Sources = HostDevices.AudioInputs }));
            On<CRtcRequestAudioOutputs>(m => socket.Send(new SRtcResponseAvailableAudioOutputs { Sinks = HostDevices.AudioOutputs }));
            On<CRtcRequestVideoInputs>(m => socket.Send(new SRtcResponseAvailableVideoInputs { Sources = HostDevices.VideoInputs }));
            On<CRtcRequestPollStatus>(m =>
            {
                if (!initialized)
                    return;
                socket.Send(new SRtcReportLocalStatus { LocalUserReport = new LocalUserReportInfo { Volume = 0, CurrentInput = audioInput, CurrentOutput = audioOutput, CurrentVideoInput = videoInput } });
                SendLocalVideoFrame();
            });
        }

        /// <summary>The chosen video source's next picture, as the local user's video in the channel: to this app and the others in it.</summary>
        void SendLocalVideoFrame()
        {
            if (channel == null || videoInput == null)
                return;
            int w, h;
            byte[] data;
            if (Equals(videoInput, HostDevices.Camera))
                (w, h, data) = (64, 48, HostDevices.CameraFrame(64, 48, frame));
            else if (Equals(videoInput, HostDevices.Window))
                (w, h, data) = (160, 90, HostDevices.WindowFrame(160, 90));
            else if (appImage != null)
                (w, h, data) = (appImage.Width, appImage.Height, appImage.Data);
            else
                return;
            var image = new SRtcReportVideoStreamImage { ConnectionId = channel.LocalConnectionId, FrameIndex = frame++, Width = w, Height = h, Data = data };
            socket.Send(image);
            // Not waited for: an app that leaves meanwhile only misses the frame.
            foreach (var peer in channelPeers())
            {
                if (peer != this && peer.channel != null)
                    _ = peer.socket.SendAsync(image);
            }
        }

        /// <summary>The host's device with the id of the one asked for; null (the default, or none) when it has none such.</summary>
        T Known<T>(T[] devices, T wanted, Func<T, string> idOf) where T : class
        {
            if (wanted == null || idOf(wanted) == null)
                return null;
            var found = HostDevices.Find(devices, idOf(wanted), idOf);
            if (found == null)
                Debug($"The chosen device '{idOf(wanted)}' is not present; using the default.");
            return found;
        }

        void On<T>(Action<T> handle) => socket.GetReceiveEvent<T>().Event += (m, a, p) => handle(m);

        bool RequireStarted(string what)
        {
            if (!initialized)
                socket.Send(new SRtcFailure { Location = what, Message = "The RTC system is not started." });
            return initialized;
        }

        void Debug(string message) => socket.Send(new SRtcDebugMessage { Category = "rtc", Message = message });

        static string NoDevice(string id, string name) => $"There is no device '{name ?? id}' on this host.";
    }
}
