using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.LiveRoomSystem
{
    /// <summary>The room a room system is connected to, as the server described it (version 1 of the description).</summary>
    public class ConnectedRoomInfo
    {
        public ConnectedRoomInfo(RoomMetadata v1)
        {
            V1 = v1;
        }

        public RoomMetadata V1 { get; }
    }
}
