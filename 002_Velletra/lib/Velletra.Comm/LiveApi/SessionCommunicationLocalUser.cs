/*
 * Holds this client's own user in the room and turns each local change into a client message, sent
 * through the action SessionCommunication gives it. Mute changes and video changes send the full
 * Rtc state, any change to claimed objects sends the whole claim list, and co-presence is posted
 * as a stored transient. The active video is recomputed whenever presenting, the camera flag or
 * either stream from SetupVideoSources changes. With a null send action, state is still kept but
 * nothing goes out.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.RtcCommon;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// This client's user in the room. Changes to its profile, mute state, video, held objects and
    /// co-presence are sent to the server, which hands them on to the others.
    /// </summary>
    public class SessionCommunicationLocalUser : ISessionCommunicationLocalUser
    {
        private readonly Action<LiveApiClientMessage> send;
        private readonly Setting<CoPresenceLive> latestCoPresence = new Setting<CoPresenceLive>();
        private readonly Setting<bool> presenting = new Setting<bool>();
        private readonly Setting<bool> camera = new Setting<bool>();
        private readonly Setting<RtcInputSource> activeVideo = new Setting<RtcInputSource>(RtcInputSource.Black);
        private IReadonlySetting<RtcInputSource> boardStream;
        private IReadonlySetting<RtcInputSource> cameraStream;

        /// <summary><paramref name="send"/> null makes a user that is not connected anywhere.</summary>
        public SessionCommunicationLocalUser(SessionUser user, Action<LiveApiClientMessage> send)
        {
            User = user;
            this.send = send;
            // These subscriptions last as long as this user, and each change sends the whole state
            // rather than a difference.
            Rtc.Muted.ChangedEvent += (n, o) => SendRtc();
            ClaimedObjects.ItemAddedEvent += (l, i, x) => SendClaims();
            ClaimedObjects.ItemRemovedEvent += (l, i) => SendClaims();
        }

        /// <summary>Raised when the screen or camera stream this user presented was stopped from outside.</summary>
        public event Action StreamStoppedExternallyEvent;

        public SessionUser User { get; }
        public string Id => User.Id;
        public string ConnectionId => User.ConnectionId;
        public IReadonlySetting<SessionUserDeviceState> DeviceState => User.DeviceState;
        public LocalUserRtc Rtc { get; } = new LocalUserRtc();
        public IReadonlySetting<bool> Muted => Rtc.Muted;
        public IReadonlySetting<CoPresenceLive> LatestCoPresence => latestCoPresence;
        public IReadonlySetting<bool> PresentationStreamActive => presenting;
        public IReadonlySetting<bool> CameraStreamActive => camera;
        public IReadonlySetting<RtcInputSource> ActiveVideoSource => activeVideo;
        public NotifyList<PropertyId> ClaimedObjects { get; } = new NotifyList<PropertyId>();

        private void SendRtc() => send?.Invoke(new LiveApiClientMessage
        {
            Rtc = new LiveApiClientMessage.Types.RtcState { Muted = Rtc.Muted.Value, Presenting = presenting.Value, Camera = camera.Value },
        });

        private void SendClaims()
        {
            var claims = new LiveApiClientMessage.Types.Claims();
            // Every add or remove sends all claimed ids, each as its string form.
            claims.Ids.AddRange(ClaimedObjects.Select(p => p.ToString()));
            send?.Invoke(new LiveApiClientMessage { Claims = claims });
        }

        public void UpdateCopresence(CoPresenceLive copresence)
        {
            if (copresence == null)
                return;
            // Stamps the sender's connection on the passed object itself before storing and
            // sending it.
            copresence.FromConnectionId = ConnectionId;
            latestCoPresence.Value = copresence;
            // Store asks the server to keep it for users who join later; echo is left off, so it
            // isn't sent back here.
            send?.Invoke(new LiveApiClientMessage { PostTransient = new LiveApiClientMessage.Types.PostTransient { Ev = new TransientEvent { CoPresence = copresence.ToPb() }, Store = true } });
        }

        public void UpdateLocalUserCopresence(CoPresenceLive copresence) => UpdateCopresence(copresence);

        public void UpdateLocalUserPresentationState(bool active)
        {
            // An unchanged value returns early, so no duplicate Rtc message is sent.
            if (presenting.Value == active)
                return;
            presenting.Value = active;
            RefreshVideo();
        }

        public void UpdateLocalUserCameraStreamState(bool cameraOn)
        {
            if (camera.Value == cameraOn)
                return;
            camera.Value = cameraOn;
            RefreshVideo();
        }

        public void SetupVideoSources(IReadonlySetting<RtcInputSource> boardStream, IReadonlySetting<RtcInputSource> cameraStream)
        {
            // Handlers on the old streams are removed first, so calling this again doesn't leave
            // double subscriptions.
            if (this.boardStream != null)
                this.boardStream.ChangedEvent -= OnBoardChanged;
            if (this.cameraStream != null)
                this.cameraStream.ChangedEvent -= OnCameraChanged;
            this.boardStream = boardStream;
            this.cameraStream = cameraStream;
            if (boardStream != null)
                boardStream.ChangedEvent += OnBoardChanged;
            if (cameraStream != null)
                cameraStream.ChangedEvent += OnCameraChanged;
            RefreshVideo();
        }

        private void OnBoardChanged(RtcInputSource n, RtcInputSource o) => RefreshVideo();

        private void OnCameraChanged(RtcInputSource n, RtcInputSource o) => RefreshVideo();

        /// <summary>A presented board stream goes out before the camera.</summary>
        private void RefreshVideo()
        {
            // A presented board stream wins, then an active camera stream, otherwise Black. For
            // example, presenting with no board stream but the camera on sends the camera.
            var video = presenting.Value && boardStream?.Value != null ? boardStream.Value : camera.Value && cameraStream?.Value != null ? cameraStream.Value : RtcInputSource.Black;
            // Set only on a change, to avoid a needless change event; the Rtc state is sent either
            // way.
            if (!Equals(video, activeVideo.Value))
                activeVideo.Value = video;
            SendRtc();
        }
    }
}
