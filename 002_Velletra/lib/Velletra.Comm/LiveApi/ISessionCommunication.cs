using Velletra.Base.Settings;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>A room connection as the rest of the client sees it.</summary>
    public interface ISessionCommunication
    {
        IReadonlyNotifyList<ISessionCommunicationRemoteUser> ConnectedUsers { get; }
        IReadonlySetting<ISessionCommunicationLocalUser> LocalCommUser { get; }
        IReadonlySetting<ConnectionStatusEnum> ServerConnectionStatus { get; }

        /// <summary>An id for a new object that no other client makes.</summary>
        string CreateNewUniqueObjectId();
    }
}
