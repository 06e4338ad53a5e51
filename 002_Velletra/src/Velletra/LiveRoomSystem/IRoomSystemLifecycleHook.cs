using Velletra.Comm.Comm.LiveApi;

namespace Velletra.LiveRoomSystem
{
    /// <summary>Told what happens to a room system's connection, in order: connected, local user, journal.</summary>
    public interface IRoomSystemLifecycleHook
    {
        /// <summary>The server accepted the connection.</summary>
        void OnConnected();

        /// <summary>The local user in the room is known (null once the connection is lost).</summary>
        void OnLocalUserInfo(ISessionCommunicationLocalUser lu);

        /// <summary>The journal has arrived and is about to be taken in.</summary>
        void OnJournalBeginningProcessing();

        /// <summary>The journal has been taken in: the room's objects and properties can be built.</summary>
        void OnJournalReceived();

        void OnError(string msg);

        void OnClosed();
    }
}
