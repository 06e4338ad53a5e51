/*
 * Mirrors another user in the room from the server's LiveApiUser messages. The constructor builds
 * the SessionUser and then runs the same Update that SessionCommunication calls for UserJoined and
 * UserUpdated. Co-presence is the only value set from outside, by SessionCommunication when a
 * co-presence transient from this connection arrives.
 */
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.RtcCommon;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>Another user in the room, updated from what the server hands on.</summary>
    public class SessionCommunicationRemoteUser : ISessionCommunicationRemoteUser
    {
        internal readonly Setting<CoPresenceLive> latestCoPresence = new Setting<CoPresenceLive>();
        private readonly Setting<bool> presenting = new Setting<bool>();
        private readonly Setting<RtcInputSource> activeVideo = new Setting<RtcInputSource>(RtcInputSource.Black);
        private readonly NotifyList<PropertyId> claimed = new NotifyList<PropertyId>();

        public SessionCommunicationRemoteUser(LiveApiUser u)
        {
            User = new SessionUser(u.UserId, u.ConnectionId, u.Profile) { permission = SessionUser.ParsePermission(u.Permission) };
            Update(u);
        }

        public SessionUser User { get; }
        public string Id => User.Id;
        public string ConnectionId => User.ConnectionId;
        public IReadonlySetting<SessionUserDeviceState> DeviceState => User.DeviceState;
        public RemoteUserRtc Rtc { get; } = new RemoteUserRtc();
        public IReadonlySetting<bool> Muted => Rtc.Muted;
        public IReadonlySetting<CoPresenceLive> LatestCoPresence => latestCoPresence;
        public IReadonlySetting<bool> PresentationStreamActive => presenting;
        public IReadonlySetting<RtcInputSource> ActiveVideoSource => activeVideo;
        public NotifyList<PropertyId> ClaimedObjects => claimed;

        /// <summary>The video a user sends, as others know it: their screen, their camera, or black.</summary>
        internal static RtcInputSource VideoOf(bool presenting, bool camera) =>
            presenting ? new RtcInputSource { Id = "screen", Name = "Screen" } : camera ? new RtcInputSource { Id = "camera", Name = "Camera" } : RtcInputSource.Black;

        internal void Update(LiveApiUser u)
        {
            // A message without a profile leaves the known profile as it was.
            if (u.Profile != null)
                User.SetUserProfileInfo(UserProfileInfoLive.FromPb(u.Profile));
            User.permission = SessionUser.ParsePermission(u.Permission);
            User.SetDevice(u);
            Rtc.Muted.Value = u.Muted;
            presenting.Value = u.Presenting;
            var video = VideoOf(u.Presenting, u.Camera);
            // Set only when it differs by Equals, so an unchanged source raises no change event.
            if (!Equals(video, activeVideo.Value))
                activeVideo.Value = video;
            // Claims are rebuilt from the ids and compared in order, and the list is updated only
            // when they differ.
            var ids = u.ClaimedObjects.Select(i => new PropertyId(i)).ToList();
            if (!ids.SequenceEqual(claimed))
                claimed.UpdateToMatch(ids);
        }
    }
}
