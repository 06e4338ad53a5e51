using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>A user in the room: who, where their avatar is, whether they present their screen.</summary>
    public interface ISessionCommunicationUser
    {
        SessionUser User { get; }
        string ConnectionId { get; }
        IReadonlySetting<CoPresenceLive> LatestCoPresence { get; }
        IReadonlySetting<bool> PresentationStreamActive { get; }
    }

    /// <summary>This client's own user in the room.</summary>
    public interface ISessionCommunicationLocalUser : ISessionCommunicationUser
    {
        LocalUserRtc Rtc { get; }

        /// <summary>Shows others where this user's avatar is.</summary>
        void UpdateCopresence(CoPresenceLive copresence);

        /// <summary>As <see cref="UpdateCopresence"/>: the pose this client's own avatar shows others.</summary>
        void UpdateLocalUserCopresence(CoPresenceLive copresence);

        /// <summary>Changes the profile others see in this room.</summary>
        void SetUserProfileInfo(UserProfileInfoLive profile);

        void SetPresentationStreamActive(bool active);
    }

    /// <summary>Another user in the room.</summary>
    public interface ISessionCommunicationRemoteUser : ISessionCommunicationUser
    {
        RemoteUserRtc Rtc { get; }
    }
}
