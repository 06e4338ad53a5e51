/*
 * Implements the remote user interface with a fixed user whose id and connection id are both
 * "mock" and whose profile is empty. Its video source is black, no presentation stream runs and
 * its mute state comes from a new RemoteUserRtc. Co-presence is the only value it is meant to
 * change: UpdateCopresence stores it, and LatestCoPresence exposes it read-only to whatever
 * renders the user.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.RtcCommon;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// A user connected nowhere, for playing back recorded co-presence: what it is given is only
    /// shown locally.
    /// </summary>
    public class MockSessionCommunicationUser : ISessionCommunicationRemoteUser
    {
        /// <summary>
        /// Kept private and writable so only UpdateCopresence sets it; outside code sees it through
        /// LatestCoPresence.
        /// </summary>
        private readonly Setting<CoPresenceLive> latestCoPresence = new Setting<CoPresenceLive>();

        public SessionUser User { get; } = new SessionUser("mock", "mock", new UserProfileInfo());
        public string Id => User.Id;
        public string ConnectionId => User.ConnectionId;
        public IReadonlySetting<SessionUserDeviceState> DeviceState => User.DeviceState;
        public RemoteUserRtc Rtc { get; } = new RemoteUserRtc();
        public IReadonlySetting<bool> Muted => Rtc.Muted;
        public IReadonlySetting<CoPresenceLive> LatestCoPresence => latestCoPresence;
        public IReadonlySetting<bool> PresentationStreamActive { get; } = new Setting<bool>(false);
        public IReadonlySetting<RtcInputSource> ActiveVideoSource { get; } = new Setting<RtcInputSource>(RtcInputSource.Black);
        public NotifyList<PropertyId> ClaimedObjects { get; } = new NotifyList<PropertyId>();

        /// <summary>
        /// Each call replaces the previous value, and null is stored as given.
        /// </summary>
        public void UpdateCopresence(CoPresenceLive copresence)
        {
            latestCoPresence.Value = copresence;
        }
    }
}
