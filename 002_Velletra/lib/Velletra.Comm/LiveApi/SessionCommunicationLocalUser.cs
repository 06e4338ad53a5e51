using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// This client's user in the room. Changes to its profile, mute state, presentation and
    /// co-presence are sent to the server, which hands them on to the others.
    /// </summary>
    public class SessionCommunicationLocalUser : ISessionCommunicationLocalUser
    {
        private readonly Action<LiveApiClientMessage> send;
        private readonly Setting<CoPresenceLive> latestCoPresence = new Setting<CoPresenceLive>();
        private readonly Setting<bool> presenting = new Setting<bool>();

        /// <summary><paramref name="send"/> null makes a user that is not connected anywhere.</summary>
        public SessionCommunicationLocalUser(SessionUser user, Action<LiveApiClientMessage> send)
        {
            User = user;
            this.send = send;
            Rtc.Muted.ChangedEvent += (n, o) => SendRtc();
        }

        /// <summary>Raised when the screen or camera stream this user presented was stopped from outside.</summary>
        public event Action StreamStoppedExternallyEvent;

        public SessionUser User { get; }
        public string ConnectionId => User.ConnectionId;
        public LocalUserRtc Rtc { get; } = new LocalUserRtc();
        public IReadonlySetting<CoPresenceLive> LatestCoPresence => latestCoPresence;
        public IReadonlySetting<bool> PresentationStreamActive => presenting;

        private void SendRtc() => send?.Invoke(new LiveApiClientMessage { Rtc = new LiveApiClientMessage.Types.RtcState { Muted = Rtc.Muted.Value, Presenting = presenting.Value } });

        public void UpdateCopresence(CoPresenceLive copresence)
        {
            if (copresence == null)
                return;
            copresence.FromConnectionId = ConnectionId;
            latestCoPresence.Value = copresence;
            send?.Invoke(new LiveApiClientMessage { PostTransient = new LiveApiClientMessage.Types.PostTransient { Ev = new TransientEvent { CoPresence = copresence.ToPb() }, Store = true } });
        }

        public void UpdateLocalUserCopresence(CoPresenceLive copresence) => UpdateCopresence(copresence);

        public void SetUserProfileInfo(UserProfileInfoLive profile)
        {
            User.SetUserProfileInfo(profile);
            if (profile != null)
                send?.Invoke(new LiveApiClientMessage { Profile = profile.ToPb() });
        }

        public void SetPresentationStreamActive(bool active)
        {
            if (presenting.Value == active)
                return;
            presenting.Value = active;
            SendRtc();
        }

        /// <summary>The presented stream ended without this user stopping it.</summary>
        public void StreamStoppedExternally()
        {
            SetPresentationStreamActive(false);
            StreamStoppedExternallyEvent?.Invoke();
        }
    }
}
