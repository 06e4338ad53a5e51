using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.RtcCommon;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// A user in the room: who, from which device, where their avatar is, what they hold, whether
    /// they are muted and which video they send.
    /// </summary>
    public interface ISessionCommunicationUser
    {
        SessionUser User { get; }
        /// <summary>The user's account id.</summary>
        string Id { get; }
        string ConnectionId { get; }
        IReadonlySetting<SessionUserDeviceState> DeviceState { get; }
        IReadonlySetting<CoPresenceLive> LatestCoPresence { get; }
        /// <summary>Whether the user muted their microphone.</summary>
        IReadonlySetting<bool> Muted { get; }
        IReadonlySetting<bool> PresentationStreamActive { get; }
        /// <summary>The video the user sends (screen or camera); null when none.</summary>
        IReadonlySetting<RtcInputSource> ActiveVideoSource { get; }
        /// <summary>The objects the user holds (is moving), which others leave alone meanwhile.</summary>
        NotifyList<PropertyId> ClaimedObjects { get; }
    }

    /// <summary>This client's own user in the room.</summary>
    public interface ISessionCommunicationLocalUser : ISessionCommunicationUser
    {
        LocalUserRtc Rtc { get; }
        IReadonlySetting<bool> CameraStreamActive { get; }

        /// <summary>As <see cref="UpdateCopresence"/>: the pose this client's own avatar shows others.</summary>
        void UpdateLocalUserCopresence(CoPresenceLive copresence);

        /// <summary>Starts or stops presenting the board stream (screen) to the room.</summary>
        void UpdateLocalUserPresentationState(bool presenting);

        /// <summary>Starts or stops sending the camera.</summary>
        void UpdateLocalUserCameraStreamState(bool cameraOn);

        /// <summary>
        /// The sources the user may send: the board stream (screen) while presenting, else the
        /// camera while it is on. The active source follows them.
        /// </summary>
        void SetupVideoSources(IReadonlySetting<RtcInputSource> boardStream, IReadonlySetting<RtcInputSource> cameraStream);
    }

    /// <summary>Another user in the room.</summary>
    public interface ISessionCommunicationRemoteUser : ISessionCommunicationUser
    {
        RemoteUserRtc Rtc { get; }
    }
}
