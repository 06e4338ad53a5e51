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

        public void SetUserProfileInfo(UserProfileInfoLive profile)
        {
            userData.Value = profile ?? new UserProfileInfoLive();
        }

        public static PermissionLevel ParsePermission(string text) =>
            System.Enum.TryParse(text, true, out PermissionLevel p) ? p : PermissionLevel.Unknown;
    }
}
