using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>Another user in the room, updated from what the server hands on.</summary>
    public class SessionCommunicationRemoteUser : ISessionCommunicationRemoteUser
    {
        internal readonly Setting<CoPresenceLive> latestCoPresence = new Setting<CoPresenceLive>();
        internal readonly Setting<bool> presenting = new Setting<bool>();

        public SessionCommunicationRemoteUser(LiveApiUser u)
        {
            User = new SessionUser(u.UserId, u.ConnectionId, u.Profile) { permission = SessionUser.ParsePermission(u.Permission) };
            Update(u);
        }

        public SessionUser User { get; }
        public string ConnectionId => User.ConnectionId;
        public RemoteUserRtc Rtc { get; } = new RemoteUserRtc();
        public IReadonlySetting<CoPresenceLive> LatestCoPresence => latestCoPresence;
        public IReadonlySetting<bool> PresentationStreamActive => presenting;

        internal void Update(LiveApiUser u)
        {
            if (u.Profile != null)
                User.SetUserProfileInfo(UserProfileInfoLive.FromPb(u.Profile));
            User.permission = SessionUser.ParsePermission(u.Permission);
            User.SetDevice(string.IsNullOrEmpty(u.DeviceId) ? null : u.DeviceId);
            Rtc.Muted.Value = u.Muted;
            presenting.Value = u.Presenting;
        }
    }
}
