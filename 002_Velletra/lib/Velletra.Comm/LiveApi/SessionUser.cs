using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>A user connected to a room: account id, connection id, profile and permission there.</summary>
    public class SessionUser
    {
        /// <summary>What the user may do in the room, from nothing known to owner.</summary>
        public enum PermissionLevel
        {
            Unknown = 0,
            Guest,
            Viewer,
            Editor,
            Owner,
        }

        private readonly Setting<UserProfileInfoLive> userData;
        private readonly Setting<SessionUserDeviceState> deviceState = new Setting<SessionUserDeviceState>(new SessionUserDeviceState(null, null));

        public SessionUser(string id, string connectionId, UserProfileInfo profile)
        {
            Id = id;
            ConnectionId = connectionId;
            userData = new Setting<UserProfileInfoLive>(UserProfileInfoLive.FromPb(profile) ?? new UserProfileInfoLive());
        }

        public string Id { get; }
        public string ConnectionId { get; }
        public PermissionLevel permission { get; set; }
        public IReadonlySetting<UserProfileInfoLive> UserData => userData;

        /// <summary>The device the user is connected from.</summary>
        public IReadonlySetting<SessionUserDeviceState> DeviceState => deviceState;

        internal void SetDevice(LiveApiUser u)
        {
            var id = string.IsNullOrEmpty(u.DeviceId) ? null : u.DeviceId;
            var mode = string.IsNullOrEmpty(u.DeviceMode) ? null : u.DeviceMode;
            if (deviceState.Value.DeviceId != id || deviceState.Value.DeviceMode != mode)
                deviceState.Value = new SessionUserDeviceState(id, mode);
        }

        public void SetUserProfileInfo(UserProfileInfoLive profile)
        {
            userData.Value = profile ?? new UserProfileInfoLive();
        }

        public static PermissionLevel ParsePermission(string text) =>
            System.Enum.TryParse(text, true, out PermissionLevel p) ? p : PermissionLevel.Unknown;
    }

    /// <summary>
    /// The device a user is connected from ("windows", "ios"...) and how they use it ("desktop",
    /// "vr", "ar"); null when not told.
    /// </summary>
    public class SessionUserDeviceState
    {
        public SessionUserDeviceState(string deviceId, string deviceMode)
        {
            DeviceId = deviceId;
            DeviceMode = deviceMode;
        }

        public string DeviceId { get; }
        public string DeviceMode { get; }
    }
}
